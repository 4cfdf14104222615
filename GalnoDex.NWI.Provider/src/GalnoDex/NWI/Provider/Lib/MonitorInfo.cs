using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ZenroRio;

namespace GalnoDex.NWI.Provider.Lib
{
    /// <summary>
    /// The display monitors, the primary first, each with its rectangle and work area.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class MonitorInfo
    {
        public List<DisplayMonitor> Monitors { get; set; } = new List<DisplayMonitor>();
    }
}
