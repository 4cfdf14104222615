using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ZenroRio.EventArguments
{
    /// <summary>
    /// Frame event type
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum FrameEventType
    {
        /// <summary>
        /// Frame connected
        /// </summary>
        [EnumMember(Value = "connected")]
        Connected = 0,
        /// <summary>
        /// Frame disconnected
        /// </summary>
        [EnumMember(Value = "disconnected")]
        Disconnected = 1
    }
}
