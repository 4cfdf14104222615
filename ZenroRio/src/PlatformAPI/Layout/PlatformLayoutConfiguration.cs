/*
 * Whole layout that GetLayoutConfigurationAsync returns and ReplaceLayoutAsync sends; it groups
 * settings, dimensions, labels and the item tree.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;

namespace ZenroRio.PlatformAPI.Layout
{
    /// <summary>
    /// Layout object reponsible for a View's parentLayout.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class PlatformLayoutConfiguration
    {
        public Settings Settings { get; set; }

        public Dimensions Dimensions { get; set; }

        public Labels Labels { get; set; }

        /// <summary>
        /// Top-level ItemConfigType nodes, each of which may nest further children.
        /// </summary>
        public List<ItemConfigType> Content { get; set; }

    }
}
