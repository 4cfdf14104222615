using Newtonsoft.Json;
using System.Linq;

namespace ZenroRio
{
    /// <summary>
    /// Data Contract class for parsing window change events sent from ZenroRio runtime.
    /// Not intended for use by client code
    /// </summary>
    internal class BoundsChangeEventArgs : BoundsEventArgs
    {
        /// <summary>
        /// Kept as a raw int; no enum mapping is applied to the change type.
        /// </summary>
        [JsonProperty("changeType")]
        public int ChangeType { get; set; }

        [JsonProperty("deferred")]
        public bool Deferred { get; set; }
    }
}
