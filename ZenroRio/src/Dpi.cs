using Newtonsoft.Json;

namespace ZenroRio
{
    /// <summary>
    /// Represents the system Dpi
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, NamingStrategyType = typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy))]
    public class Dpi
    {
        /// <summary>
        /// Horizontal DPI
        /// </summary>
        public int? Horizontal { get; set; }

        /// <summary>
        /// Vertical DPI
        /// </summary>
        public int? Vertical { get; set; }      
    }
}
