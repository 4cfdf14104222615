/*
 * Identifies a window by its app uuid and window name from JSON.
 */
using Newtonsoft.Json;

namespace ZenroRio
{
    class WindowIdentity
    {
        [JsonProperty("appUuid")]
        public string Uuid { get; set; }

        [JsonProperty("windowName")]
        public string Name { get; set; }
    }
}
