using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZenroRio
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ExternalApplicationEventType
    {
        [EnumMember(Value = "started")]
        Started,
        [EnumMember(Value = "connected")]
        Connected,
        [EnumMember(Value = "disconnected")]
        Disconnected,
        [EnumMember(Value = "exited")]
        Exited
    }
}
