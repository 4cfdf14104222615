using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace GalnoDex.NWI.Provider.Lib
{
    /// <summary>
    /// A process's command line: the program it launched and the rest of the line.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class CommandLineArgs
    {
        public string ImagePath { get; set; }
        public string Arguments { get; set; }
    }
}
