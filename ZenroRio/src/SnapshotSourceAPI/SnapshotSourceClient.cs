using ZenroRio.Messaging;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ZenroRio.SnapshotSourceAPI
{
    /// <summary>
    /// Snapshot targets are typically <see cref="View"/>s, and the snapshot provider is a <see cref="PlatformAPI.Platform"/>. 
    /// For example, a provider may save a snapshot of their entire desktop state, including: 
    /// positions of windows, sizes of windows, which <see cref="View"/>s belong to which <see cref="Window"/>s, and where those <see cref="View"/>s are located within those  <see cref="Window"/>s.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SnapshotSourceClient<T>
    {
        private DesktopConnectionInternal _desktopConnection;
        private string uuid;
        private ChannelClient channelClient;

        /// <summary>
        /// The constructor is internal and leaves channelClient null. Only
        /// CreateSnapshotSourceClientAsync creates instances, and it runs InitChannelClientAsync
        /// first.
        /// </summary>
        internal SnapshotSourceClient(DesktopConnectionInternal connection, string uuid)
        {
            _desktopConnection = connection;
            this.uuid = uuid;
        }

        internal async Task InitChannelClientAsync()
        {
            // This name must match the provider channel opened in InitSnapshotSourceProviderAsync
            // for the same uuid.
            channelClient = _desktopConnection.getInterApplicationBus().Channel.CreateClient($"snapshot-source-provider-{uuid}");
            await channelClient.ConnectAsync();
        }

        /// <summary>
        /// Get the snapshot from the snapshot provider you have connected to
        /// </summary>
        /// <returns>The snapshot </returns>
        public async Task<T> GetSnapshotAsync()
        {
            // The provider answers with an envelope, and only its snapshot is returned.
            return (await channelClient.DispatchAsync<SnapShotSourceAPIEnvelope<T>>("get-snapshot")).snapshot;
        }

        /// <summary>
        /// Applies a snapshot to the provider you have connected to
        /// </summary>
        /// <param name="snapshot">The snapshot you would like to apply</param>
        public async Task ApplySnapshotAsync(T snapshot)
        {
            // The snapshot is wrapped in the same envelope shape that the provider's
            // "apply-snapshot" handler unpacks.
            SnapShotSourceAPIEnvelope<T> payload = new SnapShotSourceAPIEnvelope<T> { snapshot = snapshot };
            await channelClient.DispatchAsync("apply-snapshot", payload);
        }
    }
}
