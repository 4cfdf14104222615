namespace GalnoDex.NWI.Provider
{
    /// <summary>
    /// Logging sink for the provider; nothing shown here sends one method through the other, so
    /// implementations decide how Info and Log differ.
    /// </summary>
    public interface INWILogger
    {
        /// <summary>
        /// Logs a message as info.
        /// </summary>
        /// <param name="message">Message to be log as info.</param>
        void Info(string message);

        /// <summary>
        /// Logs a message.
        /// </summary>
        /// <param name="message">Message argument to be logged appropriately.</param>
        void Log(string message);

    }
}
