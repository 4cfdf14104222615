/*
 * One entry in a layout event's Views list, pairing a view identity with a success flag.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI.EventArguments.Window
{
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ViewStatus
    {
        public bool Success { get; set; }
        public Identity ViewIdentity { get; set; }
    }
}
