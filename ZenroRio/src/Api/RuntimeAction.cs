/*
 * Lists the runtime actions, each tagged with a wire string and a payload type. Json.NET writes
 * each action as its EnumMember string, so SendMessage goes out as "send-message".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ZenroRio.Api
{
    /// <summary>
    /// Without this converter, Json.NET would write the numeric value, such as 1, instead of the
    /// string.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    internal enum RuntimeAction
    {
        /// <summary>
        /// RuntimeActionPayload ties each action to the payload class that goes with it.
        /// </summary>
        [EnumMember(Value = "runtime-information"), RuntimeActionPayload(typeof(RuntimeDiscoveryPayload))]
        RuntimeInformation = 0,
        [EnumMember(Value = "send-message"), RuntimeActionPayload(typeof(SendMessagePayload))]
        SendMessage = 1,
        [EnumMember(Value = "publish-message"), RuntimeActionPayload(typeof(PublishMessagePayload))]
        PublishMessage = 2,
        [EnumMember(Value = "subscribe"), RuntimeActionPayload(typeof(SubscribeMessagePayload))]
        SubscribeMessage = 3,
        [EnumMember(Value = "unsubscribe"), RuntimeActionPayload(typeof(UnsubscribeMessagePayload))]
        UnsubscribeMessage = 4,
        [EnumMember(Value = "subscribe-to-desktop-event"), RuntimeActionPayload(typeof(SubscribeDesktopEventPayload))]
        SubscribeDesktopEvent = 5,
        [EnumMember(Value = "unsubscribe-to-desktop-event"), RuntimeActionPayload(typeof(UnsubscribeDesktopEventPayload))]
        UnsubscribeDesktopEvent = 6
    }
}
