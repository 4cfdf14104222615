using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace GalnoDex.NWI.Provider.Lib
{
    /// <summary>
    /// The reply of get:snapshot:fragment and the argument of apply:snapshot:fragment.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class NativeSnapshotConfiguration
    {
        public List<ApplicationMetadata> Applications { get; set; } = new List<ApplicationMetadata>();

        /// <summary>
        /// The monitor layout when the snapshot was taken.
        /// </summary>
        public MonitorInfo MonitorInfo { get; set; }
    }
}
