using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZenroRio.PlatformAPI
{
    /// <summary>
    /// Windows listed here are created when the platform starts.
    /// </summary>
    public class Snapshot
    {
        /// <summary>
        /// Windows to create during platform startup.
        /// </summary>
        [JsonProperty(PropertyName = "windows")]
        public IEnumerable<PlatformWindowOptions> Windows { get; set; }
    }
}
