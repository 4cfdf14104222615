/*
 * Parses a channel event's type, channel name, channel ID and endpoint ID from runtime JSON.
 */
using Newtonsoft.Json;

namespace ZenroRio
{
    internal class ChannelEventArgs : ZenroRioEventArgs
    {
        [JsonProperty("type")]
        public ChannelEventType EventType { get; set; }

        [JsonProperty("channelName")]
        public string ChannelName { get; set; }

        [JsonProperty("channelId")]
        public string ChannelID { get; set; }

        [JsonProperty("endpointId")]
        public string EndPointId { get; set; }

        protected override IGalnodexEntity GetSource()
        {
            // No entity is looked up, so Source stays null.
            return null;
        }
    }
}
