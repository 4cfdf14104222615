/*
 * Runs a sample session against a runtime. It connects within a 30-second limit and starts a
 * platform from platform.json in the program's directory. It then creates a window and a view in
 * that window, navigates the view, runs a script in it and reads the platform snapshot. Finally it
 * registers a string snapshot source, reads it back through a client and quits the platform. Each
 * step prints its result, and Main turns any exception into exit code 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZenroRio;
using ZenroRio.PlatformAPI;
using ZenroRio.SnapshotSourceAPI;

namespace Example
{
    /// <summary>
    /// Connects to a runtime, starts a platform from the manifest beside this program and drives it.
    /// Usage: Example.exe &lt;runtime launcher path&gt;
    /// </summary>
    class Program
    {
        /// <summary>
        /// A snapshot provider whose whole state is one string: GetSnapshot returns Text as it is
        /// and ApplySnapshot overwrites it.
        /// </summary>
        class Notes : ISnapshotSourceProvider<string>
        {
            public string Text = "first note";
            public string GetSnapshot() => Text;
            public void ApplySnapshot(string snapshot) => Text = snapshot;
        }

        static int Main(string[] args)
        {
            try
            {
                // Wait() wraps failures in an AggregateException, which is why the catch prints
                // GetBaseException's message; a missing launcher argument makes args[0] throw, and
                // that also ends here with exit code 1.
                Run(args[0]).Wait();
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Failed: " + e.GetBaseException().Message);
                return 1;
            }
        }

        static async Task Run(string launcherPath)
        {
            // The new Guid gives each run its own uuid, for example "example-" followed by 36
            // hex-and-dash characters.
            var runtime = Runtime.GetRuntimeInstance(new RuntimeOptions { Version = "example", UUID = "example-" + Guid.NewGuid(), LauncherPath = launcherPath });
            // Connect reports success through a callback; the TaskCompletionSource turns that into
            // a task that can race a timer.
            var connected = new TaskCompletionSource<bool>();
            runtime.Connect(() => connected.SetResult(true));
            // WhenAny returns whichever task finishes first, so if the 30-second delay wins, the
            // run stops with a TimeoutException.
            if (await Task.WhenAny(connected.Task, Task.Delay(TimeSpan.FromSeconds(30))) != connected.Task)
            {
                throw new TimeoutException("No runtime connected within 30 seconds.");
            }
            Console.WriteLine("connected: " + runtime.IsConnected);

            // BaseDirectory is the executable's folder, not the current working directory, so the
            // manifest must be deployed beside the program.
            var manifest = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "platform.json");
            var platform = await PlatformService.StartPlatformAsync(manifest, runtime);
            Console.WriteLine("platform: " + platform.UUID + ", windows: " + platform.PlatformWindows.Count);

            var window = await platform.CreateWindowAsync(new PlatformWindowOptions { Name = "example-window" });
            Console.WriteLine("window: " + window.Name);
            // The view is placed in the window created just above, addressed by that window's uuid
            // and name.
            var view = await platform.CreateViewAsync(new ViewCreationOptions { Name = "example-view", Url = "about:blank" },
                new Identity { UUID = window.Uuid, Name = window.Name });
            Console.WriteLine("view: " + view.Name);

            await view.NavigateAsync("https://example.com/");
            // The script doubles 1, 2 and 3 and joins the results, so it evaluates to the string
            // 2,4,6.
            Console.WriteLine("script value: " + await view.ExecuteJavascriptAsync("[1, 2, 3].map(x => x * 2).join(',')"));

            var snapshot = await platform.GetSnapshotAsync();
            Console.WriteLine("snapshot windows: " + string.Join(", ", snapshot.Windows.Select(w => w.Name)));

            var source = runtime.SnapshotSource;
            // The provider is set up and awaited before a client is created under the same id, so
            // the client has a source to reach.
            await source.InitSnapshotSourceProviderAsync("example-notes", new Notes());
            var client = await source.CreateSnapshotSourceClientAsync<string>("example-notes");
            Console.WriteLine("snapshot source: " + await client.GetSnapshotAsync());

            await platform.QuitPlatformAsync();
            Console.WriteLine("platform quit");
        }
    }
}
