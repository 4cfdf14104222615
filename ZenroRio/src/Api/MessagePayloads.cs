/*
 * Payload shapes for bus and desktop-event actions. The four bus payload classes have no
 * properties, so they serialize as empty objects.
 */
using Newtonsoft.Json;

namespace ZenroRio.Api
{
    internal class SendMessagePayload
    {
    }

    internal class PublishMessagePayload
    {
    }

    internal class SubscribeMessagePayload
    {
    }

    internal class UnsubscribeMessagePayload
    {
    }

    internal class SubscribeDesktopEventPayload
    {
        [JsonProperty("topic")]
        public string Topic { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("uuid")]
        public string Uuid { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Inherits every subscribe field, so an unsubscribe sends the same topic, type, uuid and name.
    /// </summary>
    internal class UnsubscribeDesktopEventPayload : SubscribeDesktopEventPayload
    {
    }
}
