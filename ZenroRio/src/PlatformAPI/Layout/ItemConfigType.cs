/*
 * Node of a layout tree: Content holds child ItemConfigType nodes, so a layout serializes
 * recursively to any depth.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;

namespace ZenroRio.PlatformAPI.Layout
{
    /// <summary>
    /// Null members are skipped, so a leaf whose Content is null writes no "content" key.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ItemConfigType
    {
        public string Type { get; set; }

        public List<ItemConfigType> Content { get; set; }

        public int? Width { get; set; }

        public int? Height { get; set; }

        public string Id { get; set; }

        public bool? IsClosable { get; set; }

        public string Title { get; set; }

        public string ComponentName { get; set; }

        /// <summary>
        /// Typed as object, so Json.NET deserializes it into a token, not a fixed class.
        /// </summary>
        public Object ComponentState { get; set; }

    }
}
