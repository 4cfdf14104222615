using Newtonsoft.Json;

namespace ZenroRio.Api
{
    /// <summary>
    /// What a runtime tells about itself: its version, the version and realm it was asked for, and
    /// the loopback port of its WebSocket.
    /// </summary>
    internal class RuntimeDiscoveryPayload
    {
        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("requestedVersion")]
        public string RequestedVersion { get; set; }

        [JsonProperty("securityRealm")]
        public string SecurityRealm { get; set; }

        [JsonProperty("port")]
        public int Port { get; set; }
    }
}
