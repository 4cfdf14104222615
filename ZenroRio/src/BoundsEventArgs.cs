using System.Linq;
using Newtonsoft.Json;

namespace ZenroRio
{
    /// <summary>
    /// Data Contract class for parsing window change events sent from ZenroRio runtime.
    /// Not intended for use by client code
    /// </summary>
    public class BoundsEventArgs : WindowEventArgs
    {
        /// <summary>
        /// Bounds are whole pixels as sent; the inherited Window is resolved from uuid and name.
        /// </summary>
        [JsonProperty("height")]
        public int Height { get; set; }

        [JsonProperty("left")]
        public int Left { get; set; }

        [JsonProperty("top")]
        public int Top { get; set; }

        [JsonProperty("width")]
        public int Width { get; set; }
    }
}
