namespace ZenroRio.PlatformAPI
{
    /// <summary>
    /// Defines the base set of options for creating a window (<see cref="WindowOptions"/>) in Layouts context.
    /// </summary>
    public class DefaultWindowOptions : WindowOptions
    {
        /// <summary>
        /// This adds a stylesheet to every window in the layout.
        /// </summary>
        public string StylesheetUrl { get; set; }
    }
}
