using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ZenroRio
{
    /// <summary>
    /// State of the window
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum WindowStateType
    {
        /// <summary>
        /// Window is minimized
        /// </summary>
        [EnumMember(Value = "minimized")]
        Minimized = 0,
        /// <summary>
        /// Window has default state
        /// </summary>
        [EnumMember(Value = "normal")]
        Normal = 1,
        /// <summary>
        /// Window is maximized
        /// </summary>
        [EnumMember(Value = "maximized")]
        Maximized = 2
    }
}
