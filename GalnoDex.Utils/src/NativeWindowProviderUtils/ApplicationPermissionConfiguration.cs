/*
 * One application entry of a permission allowlist or blocklist. Its JSON keys are camel-cased, so
 * Launch maps to "launch".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace GalnoDex.Utils.NativeWindowProviderUtils
{
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ApplicationPermissionConfiguration
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public ProcessRequest Launch { get; set; }
    }
}
