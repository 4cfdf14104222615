using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ZenroRio.PlatformAPI.Layout
{
    /// <summary>
    /// Layout preset types
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PlatformLayoutPresetTypes
    {
        /// <summary>
        /// Columns layout
        /// </summary>
        [EnumMember(Value = "columns")]
        Columns = 0,
        /// <summary>
        /// Grid layout
        /// </summary>
        [EnumMember(Value = "grid")]
        Grid = 1,
        /// <summary>
        /// Rows layout
        /// </summary>
        [EnumMember(Value = "rows")]
        Rows = 2,
        /// <summary>
        /// Tabs layout
        /// </summary>
        [EnumMember(Value = "tabs")]
        Tabs = 3
    }
}
