using Newtonsoft.Json;

namespace ZenroRio
{
    /// <summary>
    /// @nodoc
    /// There are common keyboard shortcuts which are built into the runtime by default.
    /// If the application and use cases call for these shortcuts to be disabled, use this object in the applications options upon initialization.
    /// This object must be set upon initialization and cannot be updated after the application has been initialized.
    /// </summary>
    public class AcceleratorKeyOptions
    {
        /// <summary>
        /// true to enable Developer Tools
        /// </summary>
        [JsonProperty("devtools")]
        public bool DeveloperTools { get; set; }


        /// <summary>
        /// true to enable cache burst reload
        /// </summary>
        [JsonProperty("reload")]
        public bool Reload { get; set; }

        /// <summary>
        /// true to reload ignoring cache
        /// </summary>
        [JsonProperty("reloadIgnoringCache")]
        public bool ReloadIgnoringCache { get; set; }
        

        /// <summary>
        /// true to enable zoom
        /// </summary>
        [JsonProperty("zoom")]
        public bool Zoom { get; set; }
    }
}
