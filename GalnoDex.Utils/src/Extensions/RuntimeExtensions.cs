/*
 * Adds an extension on Runtime that sends a "get-permissions" action with an empty JSON payload
 * over the desktop connection. It returns only the native window integration section of the reply.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using GalnoDex.Utils.NativeWindowProviderUtils;
using ZenroRio;

namespace GalnoDex.Utils.Extensions
{
    public static class RuntimeExtensions
    {
        public static async Task<NwipPermissions> GetNativeWindowIntegrationProviderPermissionsAsync(
            this Runtime instance)
        {
            // A null reply makes the NwipPermissions read throw NullReferenceException.
            return (await instance.DesktopConnectionInternal.SendActionAsync<RuntimePermissions>(
                "get-permissions",
                new JObject(),
                instance)).NwipPermissions;
        }
    }
}
