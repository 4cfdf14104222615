using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace ZenroRio
{
    internal static class DesktopUtils
    {
        internal static readonly JsonSerializer CamelCaseSerializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });

        internal static bool getJSONBool(JObject json, string key, bool defaultValue)
        {
            return json[key]?.Value<bool>() ?? defaultValue;
        }

        internal static void updateJSONValue(JObject json, string key, JToken value)
        {
            json[key] = value;
        }
    }
}
