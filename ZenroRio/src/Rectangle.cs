/*
 * Edge coordinates of a rectangle as parsed from runtime JSON: bottom, left, right and top.
 */
using Newtonsoft.Json;

namespace ZenroRio
{
    public class Rectangle
    {
        [JsonProperty("bottom")]
        public int Bottom { get; set; }

        [JsonProperty("left")]
        public int Left { get; set; }

        [JsonProperty("right")]
        public int Right { get; set; }

        [JsonProperty("top")]
        public int Top { get; set; }
    }
}
