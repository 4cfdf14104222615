/*
 * Event data that the discoverers raise with RuntimeDiscovered, pairing the runtime's reported
 * payload with the requested options.
 */
using System;

using ZenroRio.Api;

namespace ZenroRio.PortDiscovery
{
    class RuntimeDiscoveredEventArgs : EventArgs
    {
        public RuntimeDiscoveryPayload RuntimeDiscoveryPayload { get; set; }
        /// <summary>
        /// Both discoverers copy this from the options given to their constructors.
        /// </summary>
        public RuntimeOptions RequestedRuntimeOptions { get; set; }
    }
}
