/*
 * Taskbar edge and rectangle as parsed from runtime JSON.
 */
using Newtonsoft.Json;

namespace ZenroRio
{
    class Taskbar
    {
        [JsonProperty("edge")]
        public string Edge { get; set; }

        [JsonProperty("rect")]
        public Rectangle Rect { get; set; }
    }
}
