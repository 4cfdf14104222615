using ZenroRio.Api.Request;
using ZenroRio.Messaging;
using System;
using System.Threading.Tasks;

namespace ZenroRio.SnapshotSourceAPI
{
    /// <summary>
    /// Helps to create <see cref="ISnapshotSourceProvider{T}"/>s, which allow you to save and restore datatypes that are split across several windows (<see cref="Window"/>) and/or views (<see cref="View"/>).
    /// </summary>
    public class SnapshotSource
    {
        private DesktopConnectionInternal _desktopConnection;

        internal SnapshotSource(DesktopConnectionInternal connection)
        {
            _desktopConnection = connection;
        }

        /// <summary>
        /// Initializes your snapshot provider and allows it to save and load snapshots
        /// </summary>
        /// <param name="uuid">The UUID of the snapshot provider. This must be a unique string</param>
        /// <param name="provider">The snapshot provider you have created</param>
        public async Task InitSnapshotSourceProviderAsync<T>(string uuid, ISnapshotSourceProvider<T> provider)
        {
            // The channel name must match the one SnapshotSourceClient builds. For example, uuid
            // "abc" gives "snapshot-source-provider-abc".
            ChannelProvider channelProvider = _desktopConnection.getInterApplicationBus().Channel.CreateProvider($"snapshot-source-provider-{uuid}");

            // The topic names must match the ones the client dispatches. Snapshots travel inside
            // an envelope, so the wire payload is an object with a "snapshot" field.
            channelProvider.RegisterTopic<SnapShotSourceAPIEnvelope<T>>("get-snapshot", () => new SnapShotSourceAPIEnvelope<T> { snapshot = provider.GetSnapshot() });

            channelProvider.RegisterTopic<SnapShotSourceAPIEnvelope<T>>("apply-snapshot", (envelope) => provider.ApplySnapshot(envelope.snapshot));

            // Both topics are registered before the provider opens, so it is complete by the time
            // clients can reach it.
            await channelProvider.OpenAsync();
        }

        /// <summary>
        /// Creates a snapshot source client, allowing you to save and restore states across several applications. NOTE: There cannot be more than one InterApplicationBus channel provider per application
        /// </summary>
        /// <param name="uuid">The UUID of the snapshot provider you want to connect to</param>
        /// <returns>A <see cref="SnapshotSourceClient{T}"/>, with network connection established correctly with the coorosponding provider</returns>
        public async Task<SnapshotSourceClient<T>> CreateSnapshotSourceClientAsync<T>(string uuid)
        {
            // The client is returned only after its channel has connected.
            SnapshotSourceClient<T> snapshotClient = new SnapshotSourceClient<T>(_desktopConnection, uuid);
            await snapshotClient.InitChannelClientAsync();
            return snapshotClient;
        }
    }

    /// <summary>
    /// The field name "snapshot" is the serialized key that both provider and client depend on.
    /// </summary>
    internal class SnapShotSourceAPIEnvelope<T>
    {
        public T snapshot;
    }
}
