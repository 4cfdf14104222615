using System;
using System.Threading.Tasks;
using Xunit;
using ZenroRio;

namespace Galnodex.Tests
{
    public class ApplicationTests
    {
        /// <summary>
        /// Start is sent only after creation has acked. A nak at either step becomes a
        /// RuntimeApiException on the awaited task and fails the test.
        /// </summary>
        private static async Task<Application> RunAsync(ApplicationOptions options)
        {
            var runtime = await StandIn.ConnectAsync();
            var created = new TaskCompletionSource<bool>();
            var application = new Application(options, runtime, ack => created.TrySetResult(true), nak => created.TrySetException(new RuntimeApiException(nak)));
            await StandIn.Within(created.Task);
            var started = new TaskCompletionSource<bool>();
            application.Start(ack => started.TrySetResult(true), nak => started.TrySetException(new RuntimeApiException(nak)));
            await StandIn.Within(started.Task);
            return application;
        }

        [Fact]
        public async Task Application_FromOptions_RunsItsMainWindowAndClosesAChildWindow()
        {
            string uuid = Guid.NewGuid().ToString();
            var application = await RunAsync(new ApplicationOptions("app", uuid, "https://example.test/"));
            var closed = new TaskCompletionSource<Window>();
            // The Closed handler is attached before the child is created, so its closed event
            // cannot arrive before anyone is listening. The test then expects the event's Window
            // to equal the child.
            application.WrapWindow("child").Closed += (s, e) => closed.TrySetResult(e.Window);
            var options = new WindowOptions { URL = "https://example.test/child" };
            // The name is set as a property so the child answers to "child", matching the wrapper
            // above and the Name assert below.
            options.SetProperty("name", "child");

            var child = await application.CreateChildWindowAsync(options);
            var main = application.WrapWindow(uuid);

            Assert.Equal("child", child.Name);
            Assert.NotEqual(IntPtr.Zero, main.Handle);
            // The main window and the child are each expected to have their own handle, and
            // neither handle may be zero.
            Assert.NotEqual(main.Handle, child.Handle);
            Assert.Equal("https://example.test/child", await child.ExecuteJavascriptAsync("location.href"));

            await child.CloseAsync();
            Assert.Equal(child, await StandIn.Within(closed.Task));
            // Once the child has closed, the application is expected to report no child windows.
            Assert.Empty(await application.GetChildWindowsAsync());
        }

        [Fact]
        public async Task Window_NavigationRejected_CarriesTheUrl()
        {
            string uuid = Guid.NewGuid().ToString();
            var application = await RunAsync(new ApplicationOptions("app", uuid, "https://example.test/") { ContentNavigationRules = ContentNavigation.CreateBlacklist("https://blocked.test/*") });
            var window = application.WrapWindow(uuid);
            var rejected = new TaskCompletionSource<WindowNavigationRejectedEventArgs>();
            window.NavigationRejected += (s, e) => rejected.TrySetResult(e);
            // The runtime takes subscriptions in the order they are sent: once this reply is in,
            // the event's subscription is in force.
            await window.GetZoomLevelAsync();

            // Navigating to a URL that matches the blacklist pattern is expected to be refused, so
            // the call throws, and also to raise NavigationRejected carrying that URL.
            await Assert.ThrowsAsync<RuntimeApiException>(() => window.NavigateAsync("https://blocked.test/page"));

            var args = await StandIn.Within(rejected.Task);
            Assert.Equal("https://blocked.test/page", args.Url);
            Assert.Equal(window, args.Window);
        }

        [Fact]
        public async Task CreateApplication_WithATakenUuid_CallsTheErrorCallback()
        {
            string uuid = Guid.NewGuid().ToString();
            var application = await RunAsync(new ApplicationOptions("app", uuid, "https://example.test/"));
            var refused = new TaskCompletionSource<string>();

            // The second application uses the first one's runtime and the same uuid. An unexpected
            // ack sets the result to null, so the Contains assert fails instead of leaving the
            // test waiting.
            new Application(new ApplicationOptions("again", uuid, "https://example.test/"), application.Runtime, ack => refused.TrySetResult(null), nak => refused.TrySetResult((string)nak.getJsonObject()["reason"]));

            Assert.Contains(uuid, await StandIn.Within(refused.Task));
        }
    }
}
