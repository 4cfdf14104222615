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

            runtime.Connect(() => callback.TrySetResult(runtime.IsConnected));

            Assert.True(await StandIn.Within(callback.Task));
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

            await StandIn.ConnectAsync(otherUuid);

            Assert.Equal(ExternalApplicationEventType.Started, await StandIn.Within(started.Task));
            Assert.Same(app, await StandIn.Within(connected.Task));
            Assert.True(app.IsConnected);
        }

        [Fact]
        public async Task RefusedAction_ThrowsRuntimeApiExceptionWithTheReason()
        {
            var runtime = await StandIn.ConnectAsync();

            var e = await Assert.ThrowsAsync<RuntimeApiException>(() =>
                runtime.DesktopConnectionInternal.SendActionAsync<object>("get-external-application-info", new { uuid = "nobody" }, runtime));

            Assert.Equal("No external application nobody", e.Message);
        }
    }
}
