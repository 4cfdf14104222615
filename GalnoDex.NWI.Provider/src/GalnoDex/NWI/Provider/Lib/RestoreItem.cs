using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace GalnoDex.NWI.Provider.Lib
{
    /// <summary>
    /// A snapshot window and the live process whose main window takes its place.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class RestoreItem
    {
        public ApplicationMetadata ApplicationMetadata { get; set; }
        public ProcessResponse Process { get; set; }
    }
}
