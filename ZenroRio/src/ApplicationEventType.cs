using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ZenroRio
{
    /// <summary>
    /// Application event type
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ApplicationEventType
    {
        /// <summary>
        /// The platform's API is ready
        /// </summary>
        [EnumMember(Value = "platform-api-ready")]
        PlatformApiReady = 0
    }
}
