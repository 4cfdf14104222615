/*
 * The contract for runtime discovery: DiscoverRuntime searches, and RuntimeDiscovered delivers the
 * results.
 */
using System;

namespace ZenroRio.PortDiscovery
{
    internal interface IPortDiscoverer
    {
        event EventHandler<RuntimeDiscoveredEventArgs> RuntimeDiscovered;

        string RuntimeArguments { get; }

        void DiscoverRuntime();
    }
}
