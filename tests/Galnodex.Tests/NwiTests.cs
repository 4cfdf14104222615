/*
 * Exercises the native window provider's allow-list parsing, launcher choice, snapshot restore,
 * window rescue and permission lookup. Fake processes, Win32 calls and a screen layout monitor
 * record what the provider asks of them as text lines, so tests can assert the exact sequence of
 * "state", "begin", "defer" and "end" calls. The snapshot manager is wired from these fakes, plus
 * an ItemRestorer and a StackedWindowRescuerImpl that share the same FakeWin32 and FakeLayout. The
 * last test instead connects a runtime and starts a platform whose permissions carry an allow
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using GalnoDex.NWI.Provider;
using GalnoDex.NWI.Provider.Lib;
using GalnoDex.NWI.Provider.Lib.Application;
using GalnoDex.NWI.Provider.Lib.Extensions;
using GalnoDex.Utils.Extensions;
using GalnoDex.Utils.NativeWindowProviderUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZenroRio;
using ZenroRio.PlatformAPI;
using ZenroRio.PlatformAPI.Layout;

namespace Galnodex.Tests
{
    /// <summary>
    /// The provider's logic through fakes of IProcesses, IWin32 and IScreenLayoutMonitor: no test here
    /// reaches user32. ApplicationLauncherFactory is static, so every test that uses it is in this class.
    /// </summary>
    public class NwiTests
    {
        /// <summary>
        /// A settable process. Its Bounds are what FakeWin32.GetWindowBounds reads back, while its
        /// own GetWindowBounds returns null and MainModule is null. Args defaults to an empty image
        /// path and empty arguments.
        /// </summary>
        internal class FakeProcess : IProcess
        {
            public int Id { get; set; }
            public string MainWindowTitle { get; set; } = "";
            public IntPtr MainWindowHandle { get; set; }
            public IProcessModule MainModule => null;
            public string ProcessName { get; set; }
            public WindowBounds Bounds { get; set; }
            public CommandLineArgs Args { get; set; } = new CommandLineArgs { ImagePath = "", Arguments = "" };
            public CommandLineArgs GetCommandArgs() => Args;
            public DateTime StartTime => DateTime.Now;
            public string MachineName => ".";
            public ApiResponse<WindowBounds> GetWindowBounds() => null;
            public void WaitForInputIdle(int timeout) { }
        }

        /// <summary>
        /// Running is what GetProcessesByName searches, matching ProcessName exactly with no
        /// extension, just as Start strips it. Started logs every start request as path, a space
        /// and arguments, including requests that then fail.
        /// </summary>
        internal class FakeProcesses : IProcesses
        {
            public readonly List<FakeProcess> Running = new List<FakeProcess>();
            public readonly List<string> Started = new List<string>();
            public IntPtr StartedWindow = (IntPtr)0x99;

            public IProcess[] GetProcessesByName(string name) => Running.Where(x => x.ProcessName == name).ToArray<IProcess>();

            public IProcess Start(string path, string arguments)
            {
                Started.Add(path + " " + arguments);
                // Only paths under C:\apps\ start. Any other path is still logged in Started and
                // then throws a Win32Exception, which is how these tests model a program that
                // cannot be run.
                if (!path.StartsWith(@"C:\apps\"))
                {
                    throw new Win32Exception(2);
                }
                // The new process takes StartedWindow as its handle and "started" as its title. It
                // is added to Running so that a later lookup by name finds it; for example,
                // C:\apps\notepad.exe gives ProcessName notepad.
                var process = new FakeProcess { ProcessName = System.IO.Path.GetFileNameWithoutExtension(path), MainWindowHandle = StartedWindow, MainWindowTitle = "started" };
                Running.Add(process);
                return process;
            }
        }

        /// <summary>
        /// Records each window call as a line in Calls, with handles printed in hex without leading
        /// zeros, so handle 0x99 shows as 99. Members the tests never expect to be reached throw
        /// NotSupportedException, which fails the test if the provider calls them.
        /// </summary>
        internal class FakeWin32 : IWin32
        {
            public readonly List<string> Calls = new List<string>();
            public int ShowWindowError;

            /// <summary>
            /// The cast means only FakeProcess instances can be asked for bounds.
            /// </summary>
            public ApiResponse<WindowBounds> GetWindowBounds(IProcess process) => new ApiResponse<WindowBounds> { Value = ((FakeProcess)process).Bounds };
            public ApiResponse<bool> IsWindowAlwaysOnTop(IProcess process) => throw new NotSupportedException();
            public ApiResponse<bool> IsApplicationFocused(IProcess process) => throw new NotSupportedException();
            public ApiResponse<bool> IsProcessWindowVisible(IProcess process) => throw new NotSupportedException();
            /// <summary>
            /// Every state check answers false.
            /// </summary>
            public ApiResponse<bool> CheckApplicationState(IProcess process, IWin32.ApplicationWindowState stateToCheck) => ApiResponse<bool>.False;

            /// <summary>
            /// Returns ShowWindowError as the Win32 error code. It is 0 by default; a nonzero value
            /// makes the restorer report a failure for this item.
            /// </summary>
            public int SetWindowState(RestoreItem item)
            {
                Calls.Add($"state {item.Process.MainWindowHandle.ToInt64():X} min={item.ApplicationMetadata.Minimized.Value}");
                return ShowWindowError;
            }

            public IntPtr DeferWindowPos(IntPtr hdwp, IntPtr windowHandle, IntPtr insertAfter, int x, int y, int width, int height, int flags, out int errorCode)
            {
                Calls.Add($"defer {windowHandle.ToInt64():X} after {insertAfter.ToInt64():X} at {x},{y} {width}x{height} flags {flags:X}");
                errorCode = 0;
                // Each deferral returns the handle it was given plus one, and Begin starts at 100.
                // So the handle that reaches EndDeferWindowPos is 100 plus the number of windows
                // deferred: two defers end at 102, one at 101.
                return hdwp + 1;
            }

            public IntPtr BeginDeferWindowPos(int count)
            {
                Calls.Add($"begin {count}");
                return (IntPtr)100;
            }

            public void EndDeferWindowPos(nint hdwp) => Calls.Add($"end {hdwp}");

            public int GetWindowRect(nint handle, out int left, out int top, out int right, out int bottom) => throw new NotSupportedException();
        }

        /// <summary>
        /// GetDisplays returns whatever Current holds when it is called. Change raises
        /// ScreenLayoutChanged on the calling thread, so a test can simulate a display change and
        /// assert right after.
        /// </summary>
        internal class FakeLayout : IScreenLayoutMonitor
        {
            public MonitorInfo Current;
            public event EventHandler<EventArgs> ScreenLayoutChanged;
            public Task<MonitorInfo> GetDisplays() => Task.FromResult(Current);
            public void Change() => ScreenLayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        internal class FakeLogger : INWILogger
        {
            public void Info(string message) { }
            public void Log(string message) { }
        }

        /// <summary>
        /// Builds one 1920x1080 monitor per given left edge, all at top 0, with a work area 40
        /// pixels shorter at the bottom. Monitors(0, 1920) gives two monitors side by side covering
        /// x 0 to 3840, while Monitors(0) covers only 0 to 1920.
        /// </summary>
        private static MonitorInfo Monitors(params int[] lefts) => new MonitorInfo
        {
            Monitors = lefts.Select(left => new DisplayMonitor
            {
                MonitorRect = new Rectangle { Left = left, Top = 0, Right = left + 1920, Bottom = 1080 },
                AvailableRect = new Rectangle { Left = left, Top = 0, Right = left + 1920, Bottom = 1040 }
            }).ToList()
        };

        /// <summary>
        /// Every application gets bounds at (x, 20) sized 300x200, is neither minimized nor
        /// maximized, and has arguments holding a quoted path that contains a space. ImagePath
        /// defaults to null. In the restore test, NativeId "00000010" picks up the running window
        /// with handle 0x10.
        /// </summary>
        private static ApplicationMetadata Metadata(string config, string nativeId, string title, int zOrder, string imagePath = null, int x = 10) => new ApplicationMetadata
        {
            ConfigurationName = config,
            NativeId = nativeId,
            Title = title,
            Process = new ApiResponse<ProcessResponse> { Value = new ProcessResponse { CommandLineArguments = new CommandLineArgs { ImagePath = imagePath, Arguments = "\"C:\\docs\\a b.txt\"" } } },
            Bounds = new ApiResponse<WindowBounds> { Value = new WindowBounds { X = x, Y = 20, Width = 300, Height = 200 } },
            Minimized = ApiResponse<bool>.False,
            Maximized = ApiResponse<bool>.False,
            ZOrder = new ApiResponse<int> { Value = zOrder }
        };

        /// <summary>
        /// A restore item at the given x with an empty ProcessResponse, so its window handle is
        /// zero, as the "defer 0" line in the Win32 failure test shows.
        /// </summary>
        private static RestoreItem Item(int x) => new RestoreItem { ApplicationMetadata = Metadata("a.exe", "1", "t", 0, x: x), Process = new ProcessResponse() };

        [Fact]
        public void ToApplicationConfiguration_KeepsNameAndTitleOfEachAllowListEntry()
        {
            // Json.NET accepts the single-quoted JSON. The second entry has no title, which shows
            // as nothing after the slash below.
            var permissions = JsonConvert.DeserializeObject<RuntimePermissions>(
                "{'NativeWindowIntegrationProvider':{'allowlist':[{'name':'excel.exe','title':'Excel'},{'name':'notepad.exe'}]}}");

            var configurations = permissions.NwipPermissions.AllowList.ToApplicationConfiguration();

            Assert.Equal(new[] { "excel.exe/Excel", "notepad.exe/" }, configurations.Select(x => x.Name + "/" + x.Title));
        }

        [Fact]
        public void LauncherFactory_DelaysExcelAndTableau_AndLaunchersReportAMissingProgramOrWindow()
        {
            var processes = new FakeProcesses { StartedWindow = IntPtr.Zero };
            ApplicationLauncherFactory.Initialise(processes);

            // The image name is matched regardless of case: the mixed-case second name still gets
            // the delayed launcher.
            Assert.IsType<DelayedApplicationLauncher>(ApplicationLauncherFactory.GetApplicationLauncher("excel.exe"));
            Assert.IsType<DelayedApplicationLauncher>(ApplicationLauncherFactory.GetApplicationLauncher("Tableau.EXE"));
            Assert.IsType<DefaultApplicationLauncher>(ApplicationLauncherFactory.GetApplicationLauncher("notepad.exe"));
            // Both launcher kinds must report a missing image with a null value and a message
            // naming the full path.
            foreach (var image in new[] { "excel.exe", "notepad.exe" })
            {
                var response = ApplicationLauncherFactory.GetApplicationLauncher(image).Launch(Metadata(image, "1", "t", 0, @"D:\gone\" + image));
                Assert.Null(response.Value);
                Assert.Equal($@"D:\gone\{image} does not exist.", response.Message);
            }

            // Excel's window never gets the snapshot's title, notepad's process never gets a main window.
            var windowTimeout = ApplicationLauncherFactory.WindowTimeout;
            // The factory's window wait is static. It is shortened so each launch gives up after
            // 300 ms, and the old value is put back at the end because other tests share it.
            ApplicationLauncherFactory.WindowTimeout = TimeSpan.FromMilliseconds(300);
            foreach (var image in new[] { "excel.exe", "notepad.exe" })
            {
                // Under C:\apps\ the fake start succeeds, so both launches have to fail by waiting
                // for a window. They report a TimeoutException with a null value.
                var response = ApplicationLauncherFactory.GetApplicationLauncher(image).Launch(Metadata(image, "1", "Book1", 0, @"C:\apps\" + image));
                Assert.Null(response.Value);
                Assert.IsType<TimeoutException>(response.Exception);
            }
            ApplicationLauncherFactory.WindowTimeout = windowTimeout;
        }

        [Fact]
        public async Task RestoreNativeSnapshot_LaunchesMissingApps_ReportsFailures_AndRestoresInZOrder()
        {
            // The running window has handle 0x10 and a title that differs from the snapshot's
            // "live", so the restore must find it by handle, not by title.
            var processes = new FakeProcesses();
            processes.Running.Add(new FakeProcess { ProcessName = "notepad", MainWindowHandle = (IntPtr)0x10, MainWindowTitle = "renamed" });
            var win32 = new FakeWin32();
            ApplicationLauncherFactory.Initialise(processes);
            var layout = new FakeLayout { Current = Monitors(0) };
            // The fourth snapshot application is not in this allow list, so it is neither launched
            // nor given a result.
            var allowList = new List<ApplicationConfiguration> { new ApplicationConfiguration { Name = "notepad.exe" }, new ApplicationConfiguration { Name = "calc.exe" } };
            // ItemRestorer and the manager share one FakeWin32, so win32.Calls holds both the
            // state calls and the deferred positioning, in order. The rescuer is built with its
            // flag off.
            var manager = new NativeSnapshotManager(new FakeLogger(), processes, win32, new ItemRestorer(win32),
                new StackedWindowRescuerImpl(false, layout, new FakeLogger()), allowList);
            var snapshot = new NativeSnapshotConfiguration
            {
                MonitorInfo = Monitors(0),
                Applications =
                {
                    Metadata("notepad.exe", "00000010", "live", 5),
                    Metadata("notepad.exe", "0000DEAD", "closed since", 1, @"C:\apps\notepad.exe"),
                    Metadata("calc.exe", "0000BEEF", "gone", 2, @"D:\gone\calc.exe"),
                    Metadata("paint.exe", "00000011", "not allowed", 0, @"C:\apps\paint.exe")
                }
            };
            // Round-tripped as the channel carries it.
            snapshot = JsonConvert.DeserializeObject<NativeSnapshotConfiguration>(JsonConvert.SerializeObject(snapshot));

            var results = (await manager.RestoreNativeSnapshot(snapshot)).ToList();

            // Only "closed since" and "gone" are started, because the live window is already
            // running. Each start passes its arguments after a space, with the quotes kept through
            // the JSON round trip. The start for "gone" throws because its path is outside
            // C:\apps\.
            Assert.Equal(new[] { @"C:\apps\notepad.exe ""C:\docs\a b.txt""", @"D:\gone\calc.exe ""C:\docs\a b.txt""" }, processes.Started);
            // The failure keeps its snapshot application, so a caller can tell which one could not
            // be launched.
            Assert.Equal(@"D:\gone\calc.exe does not exist.", results.Single(x => x.Value == null).Message);
            Assert.Equal("gone", results.Single(x => x.Value == null).Application.Title);
            // Successful items come back in ascending ZOrder, 1 before 5.
            Assert.Equal(new[] { "closed since", "live" }, results.Where(x => x.Value != null).Select(x => x.Value.ApplicationMetadata.Title));
            // Window states are set first, in that same order. Then one deferred batch positions
            // both windows: the launched window 0x99 goes after handle 0, then 0x10 goes after
            // 0x99, and end receives 100 + 2.
            Assert.Equal(new[]
            {
                "state 99 min=False", "state 10 min=False", "begin 2",
                "defer 99 after 0 at 10,20 300x200 flags 10", "defer 10 after 99 at 10,20 300x200 flags 10", "end 102"
            }, win32.Calls);
        }

        [Fact]
        public void RestoreApplications_ReportsAWin32FailureWithItsApplication_AndKeepsMaximizedWindowsInPlace()
        {
            // ShowWindowError makes SetWindowState return 1400 for the item.
            var win32 = new FakeWin32 { ShowWindowError = 1400 };
            var item = Item(10);
            item.ApplicationMetadata.Maximized = new ApiResponse<bool> { Value = true };

            var result = new ItemRestorer(win32).RestoreApplications(new[] { item }).Single();

            // The error code passes through unchanged, together with the API name and the item's
            // own metadata instance.
            Assert.Equal(1400, result.Win32ErrorCode);
            Assert.Equal("ShowWindow", result.Win32Api);
            Assert.Same(item.ApplicationMetadata, result.Application);
            // The maximized window is still deferred at its snapshot bounds, but with flags 13
            // rather than the 10 seen for other windows. Handle 0 comes from the empty
            // ProcessResponse.
            Assert.Contains("defer 0 after 0 at 10,20 300x200 flags 13", win32.Calls);
        }

        [Fact]
        public async Task Rescuer_StacksItemsOnNoMonitorOntoThePrimaryWorkArea_OnlyWhenTheLayoutChanged()
        {
            var layout = new FakeLayout { Current = Monitors(0) };
            var rescuer = new StackedWindowRescuerImpl(true, layout, new FakeLogger());
            var items = new[] { Item(2000), Item(100), Item(3000) };

            // The monitor info passed in lists a second monitor at 1920 that the current layout
            // lacks. The windows at x 2000 and 3000, both past the current right edge of 1920, are
            // therefore on no monitor.
            await rescuer.RescueIfRequired(items, Monitors(0, 1920));

            // The first stranded window lands at 0,0 and the next at 30,30. The window at x 100
            // keeps its bounds, including y 20.
            Assert.Equal(new[] { "0,0", "100,20", "30,30" }, items.Select(x => $"{x.ApplicationMetadata.Bounds.Value.X},{x.ApplicationMetadata.Bounds.Value.Y}"));
            var unchanged = Item(2000);
            // When the monitor info passed in equals the current layout, nothing is moved, even
            // though x 2000 lies off screen.
            await rescuer.RescueIfRequired(new[] { unchanged }, Monitors(0));
            Assert.Equal(2000, unchanged.ApplicationMetadata.Bounds.Value.X);
        }

        [Fact]
        public void DisplayChange_MovesOpenWindowsOnNoMonitorOntoThePrimary_OnlyWithTheRescueFlag()
        {
            // Each pass builds its own fakes and manager, so calls from one pass never reach the
            // other pass's Calls.
            foreach (bool rescueOnDisplayChange in new[] { true, false })
            {
                var processes = new FakeProcesses();
                // Window 0x10 at x 2000 is past the single current monitor; window 0x11 at x 100
                // lies on it.
                processes.Running.Add(new FakeProcess { ProcessName = "notepad", MainWindowHandle = (IntPtr)0x10, Bounds = new WindowBounds { X = 2000, Y = 20, Width = 300, Height = 200 } });
                processes.Running.Add(new FakeProcess { ProcessName = "notepad", MainWindowHandle = (IntPtr)0x11, Bounds = new WindowBounds { X = 100, Y = 20, Width = 300, Height = 200 } });
                var win32 = new FakeWin32();
                var layout = new FakeLayout { Current = Monitors(0) };
                new NativeSnapshotManager(new FakeLogger(), processes, win32, new ItemRestorer(win32),
                    new StackedWindowRescuerImpl(rescueOnDisplayChange, layout, new FakeLogger()), new List<ApplicationConfiguration> { new ApplicationConfiguration { Name = "notepad.exe" } });

                // Raising the event here stands for a display change; any reaction must already be
                // in Calls by the next line.
                layout.Change();

                // With the flag on, only 0x10 is moved, to 0,0 with its size kept, in one batch
                // that ends at 101. With the flag off, nothing is called at all.
                Assert.Equal(rescueOnDisplayChange ? new[] { "state 10 min=False", "begin 1", "defer 10 after 0 at 0,0 300x200 flags 10", "end 101" } : new string[0], win32.Calls);
            }
        }

        [Fact]
        public async Task GetNwiPermissions_GivesTheSectionARunningPlatformDeclared_StartedByThatPlatform()
        {
            var runtime = await StandIn.ConnectAsync();
            string uuid = Guid.NewGuid().ToString();
            var view = new ItemConfigType { Type = "component", ComponentName = "view", ComponentState = new { name = "v", url = "https://example.test/v" } };
            // The allow list travels in PlatformOptions.Permissions alongside the platform's uuid.
            var options = new PlatformOptions("platform", uuid, null)
            {
                Permissions = JObject.Parse("{'NativeWindowIntegrationProvider':{'allowlist':[{'name':'excel.exe','title':'Excel'}]}}"),
                Snapshot = new Snapshot { Windows = new[] { new PlatformWindowOptions { Layout = new PlatformLayoutConfiguration { Content = new List<ItemConfigType> { view } } } } }
            };
#pragma warning disable CS0618
            // CS0618 is the obsolete-member warning; it is silenced only around this call.
            await StandIn.Within(PlatformService.StartPlatformAsync(options, runtime));
#pragma warning restore CS0618

            var permissions = await StandIn.Within(runtime.GetNativeWindowIntegrationProviderPermissionsAsync());

            // StartedBy names the uuid of the platform that declared the section, and the block
            // list, which is absent from the JSON, stays null.
            Assert.Equal(uuid, permissions.StartedBy);
            Assert.Equal("excel.exe/Excel", permissions.AllowList.Select(x => x.Name + "/" + x.Title).Single());
            Assert.Null(permissions.BlockList);
        }
    }
}
