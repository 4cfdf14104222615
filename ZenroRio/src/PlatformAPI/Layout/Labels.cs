/*
 * Text for the layout's close, maximize, minimize and popout controls; any label left null is
 * omitted.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI.Layout
{
    /// <summary>
    /// Labels for the PlatformView's parent Layout.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class Labels
    {
        public string Close { get; set; }

        /// <summary>
        /// The explicit name overrides camel case, so Maximize is written as "maximise".
        /// </summary>
        [JsonProperty(PropertyName = "maximise")]
        public string Maximize
        {
            get; set;
        }

        /// <summary>
        /// Likewise written and read as "minimise".
        /// </summary>
        [JsonProperty(PropertyName = "minimise")]
        public string Minimize
        {
            get; set;
        }

        public string Popout { get; set; }
    }
}
