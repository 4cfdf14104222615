using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZenroRio;
using ZenroRio.PlatformAPI;
using ZenroRio.PlatformAPI.EventArguments.View;
using ZenroRio.PlatformAPI.Layout;
using ZenroRio.PlatformAPI.View;

namespace Galnodex.Tests
{
    public class PlatformTests
    {
        private static PlatformWindowOptions WindowWithViews(params string[] viewNames)
        {
            return new PlatformWindowOptions { Layout = Layout(viewNames) };
        }

        /// <summary>
        /// Each name becomes a component of type "view" whose state carries that name and a URL
        /// built from it, and all of them go into one stack. Passing no names gives an empty stack,
        /// which the attach test uses for its target window.
        /// </summary>
        private static PlatformLayoutConfiguration Layout(params string[] viewNames)
        {
            var components = viewNames.Select(name => new ItemConfigType { Type = "component", ComponentName = "view", ComponentState = new { name, url = "https://example.test/" + name } });
            return new PlatformLayoutConfiguration { Content = new List<ItemConfigType> { new ItemConfigType { Type = "stack", Content = components.ToList() } } };
        }

        /// <summary>
        /// Each call uses a new Guid as the uuid, so two starts never ask for the same platform.
        /// </summary>
        private static async Task<Platform> StartAsync(params string[] viewNames)
        {
            var runtime = await StandIn.ConnectAsync();
            var options = new PlatformOptions("platform", Guid.NewGuid().ToString(), null) { Snapshot = new Snapshot { Windows = new[] { WindowWithViews(viewNames) } } };
#pragma warning disable CS0618
            return await StandIn.Within(PlatformService.StartPlatformAsync(options, runtime));
#pragma warning restore CS0618
        }

        private static string TempJson(object content)
        {
            // A Guid in the file name keeps tests from writing to the same file. The content is
            // serialized with Json.NET's default settings.
            string path = Path.Combine(Path.GetTempPath(), "platform-tests-" + Guid.NewGuid() + ".json");
            File.WriteAllText(path, JsonConvert.SerializeObject(content));
            return path;
        }

        private static IEnumerable<string> ViewNames(Platform platform)
        {
            // Views of all windows are flattened and sorted by name, so assertions do not depend
            // on window or view order.
            return platform.PlatformWindows.Values.SelectMany(views => views).Select(view => view.Name).OrderBy(name => name);
        }

        [Fact]
        public async Task StartPlatform_FromOptions_FillsPlatformWindows()
        {
            var platform = await StartAsync("a", "b");

            var window = Assert.Single(platform.PlatformWindows.Keys);
            // The platform's one window carries the platform uuid but a name other than that uuid.
            Assert.Equal(platform.UUID, window.Uuid);
            Assert.NotEqual(platform.UUID, window.Name);
            Assert.Equal(new[] { "a", "b" }, ViewNames(platform));
        }

        [Fact]
        public async Task StartPlatform_RefusedByTheRuntime_FaultsTheTask()
        {
            var platform = await StartAsync("a");
            // A second start asking for a uuid already held by a running platform must fault with
            // RuntimeApiException. So must a start from a manifest path that does not exist.
            var taken = new PlatformOptions("platform", platform.UUID, null) { Snapshot = new Snapshot { Windows = new[] { WindowWithViews("b") } } };

#pragma warning disable CS0618
            await Assert.ThrowsAsync<RuntimeApiException>(() => StandIn.Within(PlatformService.StartPlatformAsync(taken, platform.Application.Runtime)));
#pragma warning restore CS0618
            await Assert.ThrowsAsync<RuntimeApiException>(() => StandIn.Within(PlatformService.StartPlatformAsync(Path.Combine(Path.GetTempPath(), "no-such-manifest.json"), platform.Application.Runtime)));
        }

        [Fact]
        public async Task StartPlatform_FromManifestFileWithSeveralWindows_CompletesOnceWithEveryWindow()
        {
            var runtime = await StandIn.ConnectAsync();
            var started = new List<Tuple<Platform, List<IEnumerable<PlatformView>>>>();
            for (int i = 0; i < 3; i++)
            {
                string uuid = Guid.NewGuid().ToString();
                // Four windows of one view each, so the start must collect every window's views
                // before completing. Names m to p are checked across all of them.
                var windows = new[] { "m", "n", "o", "p" }.Select(name => WindowWithViews(name)).ToArray();
                // The manifest gives the uuid and name under platform and the windows under
                // snapshot.
                string manifest = TempJson(new { platform = new { uuid, name = "manifest platform" }, snapshot = new Snapshot { Windows = windows } });

                var platform = await StandIn.Within(PlatformService.StartPlatformAsync(manifest, runtime));

                Assert.Equal(uuid, platform.UUID);
                Assert.Equal(new[] { "m", "n", "o", "p" }, ViewNames(platform));
                // The view collections are captured right after start, for the comparison with the
                // current values below.
                started.Add(Tuple.Create(platform, platform.PlatformWindows.Values.ToList()));
            }

            // A later window's layout-ready of a finished start would fill the windows again (and
            // complete the start a second time): the next starts give it the time to.
            foreach (var start in started)
            {
                Assert.True(start.Item2.SequenceEqual(start.Item1.PlatformWindows.Values));
            }
        }

        [Fact]
        public async Task CreateWindowAndView_TheViewReportsTheCreatedWindow()
        {
            var platform = await StartAsync("a");

            var window = await platform.CreateWindowAsync(new PlatformWindowOptions { IconPath = @"icons\app icon.png" });
            var created = new TaskCompletionSource<bool>();
            // The PlatformView is built for this identity before the view exists, so its
            // ViewCreated handler is in place before the creation below.
            new PlatformView(platform.Application.Runtime, new Identity { UUID = platform.UUID, Name = "created" }).ViewCreated += (s, e) => created.TrySetResult(true);
            var view = await platform.CreateViewAsync(new ViewCreationOptions { Name = "created", Url = "https://example.test/created" }, new Identity { UUID = window.Uuid, Name = window.Name });

            Assert.Equal("created", view.Name);
            // The view reports the new window as its current one, and the application lists that
            // window among its child windows.
            Assert.Equal(window, await view.GetCurrentWindowAsync());
            Assert.Contains(window, await platform.Application.GetChildWindowsAsync());
            Assert.True(await StandIn.Within(created.Task));
            await Assert.ThrowsAsync<NullReferenceException>(() => StandIn.Within(view.CreateViewAsync(null)));
        }

        [Fact]
        public async Task AttachView_MovesTheViewIntoTheTargetWindow()
        {
            var platform = await StartAsync("a");
            var view = platform.PlatformWindows.Values.Single().Single();
            // Layout() with no names gives the target window an empty stack to receive the view.
            var window = await platform.CreateWindowAsync(new PlatformWindowOptions { Layout = Layout() });

            await view.AttachViewAsync(new Identity { UUID = window.Uuid, Name = window.Name });

            // Assert.Same requires GetCurrentWindowAsync to hand back the very window object that
            // CreateWindowAsync returned.
            Assert.Same(window, await view.GetCurrentWindowAsync());
        }

        [Fact]
        public async Task Snapshot_AppliedAsObjectAndFromFileUrl_ReplacesTheWindows()
        {
            var platform = await StartAsync("a");
            var snapshot = await platform.GetSnapshotAsync();
            // The path walks the window layout to the stack at content[0], then to its first
            // component, and reads the name given to StartAsync.
            Assert.Equal("a", (string)JObject.FromObject(Assert.Single(snapshot.Windows).Layout)["content"][0]["content"][0]["componentState"]["name"]);

            // Reapplying the platform's own snapshot, with or without options, leaves one window
            // rather than adding another.
            await platform.ApplySnapshotAsync(snapshot);
            Assert.Single(platform.PlatformWindows);
            await platform.ApplySnapshotAsync(snapshot, new ApplySnapshotOptions());
            Assert.Single(platform.PlatformWindows);

            string file = TempJson(new Snapshot { Windows = new[] { WindowWithViews("x"), WindowWithViews("y") } });
            // The file path is turned into a file URL; applying it replaces the single window with
            // the file's two.
            await platform.ApplySnapshotAsync(new Uri(file).AbsoluteUri);

            Assert.Equal(2, platform.PlatformWindows.Count);
            Assert.Equal(new[] { "x", "y" }, ViewNames(platform));
        }

        [Fact]
        public async Task ApplySnapshot_WithoutWindows_ThrowsArgumentException()
        {
            var platform = await StartAsync("a");

            // A snapshot with an empty window array is rejected with ArgumentException, both as an
            // object and when read from a file path.
            await Assert.ThrowsAsync<ArgumentException>(() => platform.ApplySnapshotAsync(new Snapshot { Windows = new PlatformWindowOptions[0] }));
            await Assert.ThrowsAsync<ArgumentException>(() => platform.ApplySnapshotAsync(TempJson(new Snapshot { Windows = new PlatformWindowOptions[0] })));
        }

        [Fact]
        public async Task ApplySnapshot_FromAnUnreadableUrl_ThrowsRuntimeApiException()
        {
            var platform = await StartAsync("a");

            // A plain path to a missing file makes the read fail, and that failure surfaces as
            // RuntimeApiException.
            await Assert.ThrowsAsync<RuntimeApiException>(() => platform.ApplySnapshotAsync(Path.Combine(Path.GetTempPath(), "no-such-snapshot.json")));
        }

        [Fact]
        public async Task CloseView_ByIdentityAndByView_RemovesTheViews()
        {
            var platform = await StartAsync("a", "b");
            var window = platform.PlatformWindows.Keys.Single();
            // b is taken before anything closes, so it can be closed through its PlatformView
            // after a has been closed by identity.
            var b = platform.PlatformWindows[window].Single(view => view.Name == "b");

            await platform.CloseViewAsync(new Identity { UUID = platform.UUID, Name = "a" });
            Assert.Equal(new[] { "b" }, ViewNames(platform));

            await platform.CloseViewAsync(b);
            // After the last view closes, the window itself is asked for its views, and the list
            // must be empty.
            Assert.Empty(await window.GetViewsAsync());
        }

        [Fact]
        public async Task ViewEvent_ReachesThePlatformViewHandler()
        {
            var platform = await StartAsync("a");
            var view = platform.PlatformWindows.Values.Single().Single();
            var focused = new TaskCompletionSource<PlatformView>();
            view.ViewFocused += (s, e) => focused.TrySetResult(e.View);
            var raw = new TaskCompletionSource<JObject>();
            // A raw callback for the view's focused event is registered on the desktop connection
            // and receives the payload as JSON.
            platform.Application.Runtime.DesktopConnectionInternal.AddMappedEventCallback("view", view.Uuid, view.Name, "focused", json => raw.TrySetResult(json));

            await view.FocusAsync();

            Assert.Equal("a", (await StandIn.Within(focused.Task)).Name);

            // The same event's payload, as a download past 2 GiB, read as MappedEvent reads it.
            var payload = await StandIn.Within(raw.Task);
            payload["type"] = "file-download-progress";
            // Both values exceed Int32.MaxValue (2147483647), so the byte counts only survive if
            // they are read as longs: the downloaded count must come back as 3000000000.
            payload["totalBytes"] = 5000000000L;
            payload["downloadBytes"] = 3000000000L;
            Assert.Equal(3000000000L, payload.ToObject<ViewFileDownloadProgressEventArgs>().DownloadedBytes);
        }

        [Fact]
        public async Task Layout_ReplaceAndPreset_ChangeTheNextConfiguration()
        {
            var platform = await StartAsync("a");
            var window = platform.PlatformWindows.Keys.Single();
            var layout = new PlatformLayout(new Identity { UUID = window.Uuid, Name = window.Name }, platform);
            // The started window's layout is a single stack.
            Assert.Equal("stack", (await layout.GetLayoutConfigurationAsync()).Content.Single().Type);

            var settings = JObject.FromObject(new Settings());
            // The Settings defaults serialize with showMaximiseIcon and blockedPopoutsThrowError
            // set to true.
            Assert.True((bool)settings["showMaximiseIcon"] && (bool)settings["blockedPopoutsThrowError"]);
            // Replacing the layout with two views in one stack must leave the window holding
            // exactly views a and b.
            await layout.ReplaceLayoutAsync(Layout("a", "b"));
            var replaced = await layout.GetLayoutConfigurationAsync();
            Assert.Equal(2, replaced.Content.Single().Content.Count);
            Assert.Equal(new[] { "a", "b" }, (await window.GetViewsAsync()).Select(view => view.Name).OrderBy(name => name));

            // The Columns preset rebuilds the layout as a row whose items are all stacks.
            await layout.ApplyPresetAsync(new PresetLayoutOptions { PresetType = PlatformLayoutPresetTypes.Columns });
            var columns = (await layout.GetLayoutConfigurationAsync()).Content.Single();
            Assert.Equal("row", columns.Type);
            Assert.All(columns.Content, item => Assert.Equal("stack", item.Type));
        }

        [Fact]
        public async Task Layout_RefusedReplace_FaultsTheReturnedTask()
        {
            var platform = await StartAsync("a");
            var window = platform.PlatformWindows.Keys.Single();
            var layout = new PlatformLayout(new Identity { UUID = window.Uuid, Name = window.Name }, platform);

            // A null layout is refused, and the call faults with RuntimeApiException.
            await Assert.ThrowsAsync<RuntimeApiException>(() => layout.ReplaceLayoutAsync(null));
        }

        [Fact]
        public async Task WebContents_OnAView_NavigatesBackEvaluatesAndReportsZoom()
        {
            var platform = await StartAsync("a");
            var view = platform.PlatformWindows.Values.Single().Single();

            await view.NavigateAsync("https://example.test/next");
            // ExecuteJavascriptAsync returns the script's value, which after navigation is the new
            // URL.
            Assert.Equal("https://example.test/next", await view.ExecuteJavascriptAsync("location.href"));
            await view.NavigateBackAsync();

            // Going back returns to the URL that the layout gave view a.
            Assert.Equal("https://example.test/a", await view.ExecuteJavascriptAsync("location.href"));
            // The number comes back boxed as a long, so it is compared with 6L; a boxed int 6
            // would not be equal to it.
            Assert.Equal(6L, await view.ExecuteJavascriptAsync("[1, 2, 3].reduce((a, b) => a + b)"));
            // A fresh view is expected to have zoom level 0.
            Assert.Equal(0, await view.GetZoomLevelAsync());
        }

        [Fact]
        public async Task QuitPlatform_ClosesTheApplication()
        {
            var platform = await StartAsync("a");

            await platform.QuitPlatformAsync();

            // Once the platform has quit, a call on its application fails with
            // RuntimeApiException.
            await Assert.ThrowsAsync<RuntimeApiException>(() => platform.Application.GetChildWindowsAsync());
        }
    }
}
