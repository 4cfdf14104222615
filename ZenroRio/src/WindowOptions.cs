using Newtonsoft.Json;
using ZenroRio.PlatformAPI.Layout;

namespace ZenroRio
{
    /// <summary>
    /// The options of a window; keys without a property here are kept by OptionsEx.
    /// </summary>
    public class WindowOptions : OptionsEx
    {
        /// <summary>
        /// The URL the window loads.
        /// </summary>
        [JsonProperty(PropertyName = "url")]
        public string URL { get; set; }

        /// <summary>
        /// The layout of a platform window's views.
        /// </summary>
        [JsonProperty(PropertyName = "layout", NullValueHandling = NullValueHandling.Ignore)]
        public PlatformLayoutConfiguration Layout { get; set; }
    }
}
