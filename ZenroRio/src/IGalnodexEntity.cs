namespace ZenroRio
{
    /// <summary>
    /// Represents an GalnoDex entity (Window or Application)
    /// </summary>
    public interface IGalnodexEntity
    {
        /// <summary>
        /// The executing runtime associated with this entity
        /// </summary>
        Runtime Runtime { get; }

        /// <summary>
        /// The unique identifier for the Entity.
        /// </summary>
        /// <remarks>
        /// <para>
        /// For an Application this identifies the Uuid of the application
        /// </para>
        /// <para>
        /// For a Window this identifies the Uuid of its parent Application
        /// </para>
        /// </remarks>
        string Uuid { get; }

        /// <summary>
        /// The name of the entity
        /// </summary>
        /// <remarks>
        /// <para>
        /// For an Application this identifies the name of the application
        /// </para>
        /// <para>
        /// For a window this identifies the name of the window
        /// </para>
        /// </remarks>
        string Name { get; }
    }
}
