/*
 * Describes one display monitor as parsed from runtime JSON: its name, device ID, whether it is
 * active, and its full and available rectangles.
 */
using Newtonsoft.Json;

namespace ZenroRio
{
    public class DisplayMonitor
    {
        [JsonProperty("availableRect")]
        public Rectangle AvailableRect { get; set; }

        [JsonProperty("devideId")]
        public string DeviceId { get; set; }

        [JsonProperty("displayDeviceActive")]
        public bool DisplayDeviceActive { get; set; }

        [JsonProperty("monitorRect")]
        public Rectangle MonitorRect { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
