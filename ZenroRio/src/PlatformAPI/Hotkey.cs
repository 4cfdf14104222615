namespace ZenroRio.PlatformAPI
{
    /// <summary>
    /// Defines the hotkeys for view that allow for focus of the view.
    /// </summary>
    public class Hotkey
    {
        /// <summary>
        /// A key combination used to focus a view. 
        /// Currently, the required keys must be specified, and the optional ones are disallowed.
        /// </summary>
        public string Keys { get; set; }

        /// <summary>
        /// Whether to prevent the default behavior of a keypress when the hotkey is triggered. Defaults to true.
        /// </summary>
        public bool PreventDefault { get; set; }
    }
}
