/*
 * Models the JSON reply to the get-permissions action. RuntimePermissions wraps the
 * NativeWindowIntegrationProvider section, which holds allowlist and blocklist entries and a
 * startedBy string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalnoDex.Utils.NativeWindowProviderUtils
{
    /// <summary>
    /// With no attributes, its keys serialize as Path and Arguments, and Newtonsoft still matches
    /// them case-insensitively when reading.
    /// </summary>
    public class ProcessRequest
    {
        public string Path { get; set; }
        public string Arguments { get; set; }
    }
    
    public class NwipPermissions
    {
        [JsonProperty("allowlist")] public List<ApplicationPermissionConfiguration> AllowList { get; set; }
        [JsonProperty("blocklist")] public List<ApplicationPermissionConfiguration> BlockList { get; set; }
        [JsonProperty("startedBy")] public string StartedBy { get; set; }
    }

    public class RuntimePermissions
    {
        [JsonProperty("NativeWindowIntegrationProvider")] public NwipPermissions NwipPermissions { get; set; }
    }
}
