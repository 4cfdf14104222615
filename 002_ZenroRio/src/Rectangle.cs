using Newtonsoft.Json;

namespace ZenroRio
{
    /// <summary>
    /// Edges of an area in pixels; Json.NET matches key casing loosely.
    /// </summary>
    public class Rectangle
    {
        [JsonProperty("bottom")]
        public int Bottom { get; set; }

        [JsonProperty("left")]
        public int Left { get; set; }

        [JsonProperty("Right")]
        public int Right { get; set; }

        [JsonProperty("Top")]
        public int Top { get; set; }
    }
}
