namespace ZenroRio
{
    /// <summary>
    /// Implementations return whether the result for the given message id was handled.
    /// </summary>
    internal interface IExternalMessageResultDispatcher
    {
        /// <summary>
        /// Dispatches an external message's result
        /// </summary>
        /// <param name="id"></param>
        /// <param name="result"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        bool handleResult(string id, bool result, string message);

    }
}
