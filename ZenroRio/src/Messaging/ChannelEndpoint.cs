using Newtonsoft.Json;

namespace ZenroRio.Messaging
{
    /// <summary>
    /// The identity of a channel's other end.
    /// </summary>
    public class ChannelEndpoint
    {
        [JsonProperty("uuid")]
        public string Uuid { get; set; }

        [JsonProperty("name")]
        public string WindowName { get; set; }
    }
}
