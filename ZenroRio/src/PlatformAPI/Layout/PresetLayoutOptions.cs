/*
 * Sent as presetOptions by PlatformLayout.ApplyPresetAsync.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI.Layout
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class PresetLayoutOptions
    {
        /// <summary>
        /// Non-nullable, so it is always written, even when left at the enum default.
        /// </summary>
        public PlatformLayoutPresetTypes PresetType { get; set; }
    }
}
