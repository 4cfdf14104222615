/*
 * Checks connecting to the runtime. A Connect callback runs once the runtime is connected, and
 * every callback queued before the connection completes is called. An ExternalApplication obtained
 * for a uuid raises Started and Connected when another connection is made with that uuid. Each
 * callback records IsConnected at the moment it runs, and each wait goes through StandIn.Within.
 */
using System;
using System.Threading.Tasks;
using Xunit;
using ZenroRio;

namespace Galnodex.Tests
{
    public class ConnectTests
    {
        [Fact]
        public async Task Connect_StartsTheRuntimeAndCallsBackConnected()
        {
            var runtime = Runtime.GetRuntimeInstance(StandIn.Options());
            var callback = new TaskCompletionSource<bool>();

            // Reading IsConnected inside the callback shows that the runtime already counts as
            // connected when its callbacks run.
            runtime.Connect(() => callback.TrySetResult(runtime.IsConnected));

            Assert.True(await StandIn.Within(callback.Task));
        }

        [Fact]
        public async Task Connect_TwiceBeforeConnected_CallsBackBoth()
        {
            var runtime = Runtime.GetRuntimeInstance(StandIn.Options());
            var first = new TaskCompletionSource<bool>();
            var second = new TaskCompletionSource<bool>();

            runtime.Connect(() => first.TrySetResult(runtime.IsConnected));
            runtime.Connect(() => second.TrySetResult(runtime.IsConnected));

            Assert.True(await StandIn.Within(first.Task));
            Assert.True(await StandIn.Within(second.Task));
        }

        [Fact]
        public async Task ExternalApplication_SeesAnotherUuidStartAndConnect()
        {
            var watcher = await StandIn.ConnectAsync();
            string otherUuid = Guid.NewGuid().ToString();
            var app = watcher.GetExternalApplication(otherUuid);
            var started = new TaskCompletionSource<ExternalApplicationEventType>();
            var connected = new TaskCompletionSource<ExternalApplication>();
            app.Started += (s, e) => started.TrySetResult(e.EventType);
            app.Connected += (s, e) => connected.TrySetResult(e.ExternalApplication);

            // Both handlers are attached before the second connection, so neither event can be
            // missed. Connected must carry the same instance that GetExternalApplication returned.
            await StandIn.ConnectAsync(otherUuid);

            Assert.Equal(ExternalApplicationEventType.Started, await StandIn.Within(started.Task));
            Assert.Same(app, await StandIn.Within(connected.Task));
            Assert.True(app.IsConnected);
        }
    }
}
