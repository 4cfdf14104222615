/*
 * Tests channel providers, channel clients and snapshot sources, each time with the provider on
 * one StandIn connection and the client on another. Channel names and uuids come from new Guids,
 * so tests never share a channel. Typed arguments and results are expected to make the round trip,
 * and every refusal is expected to surface as a RuntimeApiException whose message is the reason
 * given.
 */
using System;
using System.Threading.Tasks;
using Xunit;
using ZenroRio;
using ZenroRio.Messaging;
using ZenroRio.SnapshotSourceAPI;

namespace Galnodex.Tests
{
    public class ChannelTests
    {
        public class Point
        {
            public int X { get; set; }
            public int Y { get; set; }
        }

        /// <summary>
        /// Holds a snapshot in memory. GetSnapshot returns the field and ApplySnapshot replaces it,
        /// so a test reads Snapshot to see what a remote client applied.
        /// </summary>
        private class PointSource : ISnapshotSourceProvider<Point>
        {
            public Point Snapshot = new Point { X = 1, Y = 2 };

            public Point GetSnapshot() => Snapshot;

            public void ApplySnapshot(Point snapshot) => Snapshot = snapshot;
        }

        private static string NewChannelName() => "channel-" + Guid.NewGuid();

        /// <summary>
        /// setUp runs before OpenAsync, so topics and handlers are registered before any client can
        /// connect.
        /// </summary>
        private static async Task<ChannelProvider> OpenProviderAsync(string channelName, Action<ChannelProvider> setUp = null)
        {
            var provider = (await StandIn.ConnectAsync()).InterApplicationBus.Channel.CreateProvider(channelName);
            setUp?.Invoke(provider);
            await provider.OpenAsync();
            return provider;
        }

        [Fact]
        public async Task ProviderAndClient_RoundTripATypedArgumentAndResult_AndAnActionTopic()
        {
            string channelName = NewChannelName();
            Point applied = null;
            await OpenProviderAsync(channelName, provider =>
            {
                // For the point (2, 3) this topic returns 5, which the client reads back as its
                // int result.
                provider.RegisterTopic<Point, int>("sum", p => p.X + p.Y);
                // An action topic returns no result. applied keeps the argument, so the test can
                // check its Y of 6 after dispatching.
                provider.RegisterTopic<Point>("apply", p => applied = p);
            });
            var client = (await StandIn.ConnectAsync()).InterApplicationBus.Channel.CreateClient(channelName);
            await client.ConnectAsync();

            Assert.Equal(5, await client.DispatchAsync<int>("sum", new Point { X = 2, Y = 3 }));
            await client.DispatchAsync("apply", new Point { X = 4, Y = 6 });
            Assert.Equal(6, applied.Y);
        }

        [Fact]
        public async Task ThrowingClientConnectedHandler_RefusesTheClientWithItsMessage()
        {
            string channelName = NewChannelName();
            // A handler that throws is expected to refuse the connecting client, with the
            // exception's message as the reason. That message names the client's uuid, the channel
            // and the connect payload.
            await OpenProviderAsync(channelName, provider => provider.ClientConnected += (s, e) =>
                throw new Exception($"{e.Client.RemoteEndpoint.Uuid} may not use {e.Client.ChannelName} with {e.Payload}"));
            string clientUuid = Guid.NewGuid().ToString();
            // The client connects with a known uuid so that the expected message can be built from
            // it.
            var client = (await StandIn.ConnectAsync(clientUuid)).InterApplicationBus.Channel.CreateClient(channelName);

            var e = await Assert.ThrowsAsync<RuntimeApiException>(() => client.ConnectAsync());

            // A connect sent without a payload shows up as {} in the message. The doubled braces
            // escape it inside the interpolated string.
            Assert.Equal($"{clientUuid} may not use {channelName} with {{}}", e.Message);
        }

        [Fact]
        public async Task DispatchToAnUnregisteredTopic_Fails()
        {
            string channelName = NewChannelName();
            await OpenProviderAsync(channelName);
            var client = (await StandIn.ConnectAsync()).InterApplicationBus.Channel.CreateClient(channelName);
            await client.ConnectAsync();

            // The provider registered no topics, so any dispatch should be refused with this
            // reason.
            var e = await Assert.ThrowsAsync<RuntimeApiException>(() => client.DispatchAsync("nothing-here"));

            Assert.Equal("No topic nothing-here", e.Message);
        }

        [Fact]
        public async Task ClientOfANameNobodyProvides_Fails()
        {
            string channelName = NewChannelName();
            var client = (await StandIn.ConnectAsync()).InterApplicationBus.Channel.CreateClient(channelName);

            // No provider was opened under this name, so the connect itself is expected to fail.
            var e = await Assert.ThrowsAsync<RuntimeApiException>(() => client.ConnectAsync());

            Assert.Equal("No channel named " + channelName, e.Message);
        }

        [Fact]
        public async Task SnapshotSource_IsReadAndAppliedFromAnotherRuntime()
        {
            string uuid = Guid.NewGuid().ToString();
            var source = new PointSource();
            // The provider is registered under uuid on one connection, and a second connection
            // then creates a client for that same uuid.
            await (await StandIn.ConnectAsync()).SnapshotSource.InitSnapshotSourceProviderAsync(uuid, source);
            var client = await (await StandIn.ConnectAsync()).SnapshotSource.CreateSnapshotSourceClientAsync<Point>(uuid);

            // The first read returns the initial point (1, 2). The apply that follows replaces
            // source.Snapshot with (7, 8).
            Assert.Equal(2, (await client.GetSnapshotAsync()).Y);
            await client.ApplySnapshotAsync(new Point { X = 7, Y = 8 });
            Assert.Equal(8, source.Snapshot.Y);
        }
    }
}
