using Newtonsoft.Json.Linq;
using ZenroRio.PlatformAPI;
using System;
using System.Threading.Tasks;

namespace ZenroRio
{
    /// <summary>
    /// Platforms and the system object of a runtime.
    /// </summary>
    public partial class Runtime
    {
        private DesktopSystem _system;

        /// <summary>
        /// The runtime's system object.
        /// </summary>
        public DesktopSystem System
        {
            get
            {
                lock (_applications)
                {
                    return _system ?? (_system = new DesktopSystem(this));
                }
            }
        }

        /// <summary>
        /// Creates the platform application (a platform controller) from its options; Start runs it.
        /// </summary>
        internal async Task<Application> CreatePlatformAsync(PlatformOptions options)
        {
            var json = options.getJsonCopy();
            json["isPlatformController"] = true;
            await DesktopConnectionInternal.SendActionAsync<Task>("create-application", json, this).ConfigureAwait(false);
            return WrapApplication(options.UUID);
        }

        /// <summary>
        /// Creates the platform a manifest (path or URL) describes and passes its application to
        /// <paramref name="callback"/>, or the runtime's refusal to <paramref name="errorCallback"/>.
        /// </summary>
        internal void CreatePlatformFromManifest(string manifestUrl, Action<Application> callback, AckCallback errorCallback)
        {
            DesktopConnectionInternal.sendAction("create-application-from-manifest", new JObject { { "manifestUrl", manifestUrl } },
                ack => callback(WrapApplication((string)ack.getData()["uuid"])), errorCallback, this);
        }
    }
}
