/*
 * Mouse coordinates, left and top, parsed from runtime JSON.
 */
using Newtonsoft.Json;

namespace ZenroRio
{    
    public class MousePosition
    {
        [JsonProperty("left")]
        public int Left { get; set; }

        [JsonProperty("Top")]
        public int Top { get; set; }
    }
}
