using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI
{
    /// <summary>
    /// Defines the settings for a stack.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class Settings
    {
        /// <summary>
        /// Default behavior is that a popped out tab breaks out to its own window when it isn't dropped onto a tab/stack. 
        /// Setting this value to true will ensure that the entire stack is popped and reinitialized in an external window.
        /// </summary>
        public bool? PopoutWholeStack { get; set; }

        /// <summary>
        /// Will add a popout tab to the tab element in the DOM which, when clicked, will allow you to pop that particular component out of the dock.
        /// Note that, if you have the whole stack pop out into its own window, and then you dock that window again, all tabs from that window will have the popout icon appear on them, even if this setting is set to false.
        /// </summary>
        public bool? showPopoutIcon { get; set; }

        /// <summary>
        /// This will add a close tab to the tab element in the DOM which, when clicked, will close that particular component.
        /// </summary>
        public bool? showCloseIcon { get; set; }

        /// <summary>
        /// Determines if the tab headers should be shown, hiding them will not allow any interaction with the individual Components in the instance. Defaults to true.
        /// </summary>
        public bool? HasHeaders { get; set; } = true;

        /// <summary>
        /// If set to false it makes it possible to drag components out of the main window. Defaults to true.
        /// </summary>
        public bool? ConstrainDragToContainer { get; set; } = true;

        /// <summary>
        /// Enables reordering of stacked tabs. Defaults to true.
        /// </summary>
        public bool? ReorderEnabled { get; set; } = true;

        /// <summary>
        /// If true, a selection of stacked view tabs will produce a dashed outline around the tab. Undocumented.
        /// </summary>
        public bool? SelectionEnabled { get; set; } = true;

        /// <summary>
        /// Prevents popouts from being blocked until a user interaction occurs. Defaults to true
        /// </summary>
        public bool? BlockedPopoutsThrowError { get; set; } = true;

        /// <summary>
        /// Flag to ensure that all popups are closed when the unload event fires. Because we automatically call window.close on every popup when initiating the return of the popup and the subsequent window.close, setting this to false can result in an endless loop. 
        /// You will also see black frames between each closing popup if this is set to false.
        /// </summary>
        public bool? ClosePopoutsOnUnload { get; set; } = true;

        /// <summary>
        /// Will add a maximize tab to the tab element in the DOM which, when clicked, will allow you to expend that particular component to occupy the entire window.
        /// </summary>
        public bool? showMaximiseIcon { get; set; } = true;
    }
}
