namespace ZenroRio.PlatformAPI
{
    /// <summary>
    /// Configure context menu on a window. There is no manifest-level equivalent to this entity.
    /// </summary>
    public class ContextMenuSettings
    {
        /// <summary>
        /// Flag to enable or disable the context menu. Default is true.
        /// </summary>
        public bool? Enable { get; set; }

        /// <summary>
        /// When enabled, will add a menu option to show dev tools ("View Source")
        /// </summary>
        public bool? Devtools { get; set; }

        /// <summary>
        /// When enabled, will add a menu option to reload the window.
        /// </summary>
        public bool? Reload { get; set; }
    }
}
