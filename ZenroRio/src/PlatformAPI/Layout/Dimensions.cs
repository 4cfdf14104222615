/*
 * Optional size settings for a layout; every property is nullable, so any unset value is left out
 * of the JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI.Layout
{
    /// <summary>
    /// Null members are skipped on serialization, and camel case yields keys such as "borderWidth".
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class Dimensions
    {
        public int? BorderWidth { get; set; }

        public int? MinItemHeight { get; set; }

        public int? MinItemWidth { get; set; }

        public int? HeaderHeight { get; set; }

        public int? DragProxyWidth { get; set; }

        public int? DragProxyHeight { get; set; }
    }
}
