/*
 * Builds runtime options whose launcher is found by walking up from the test output folder to the
 * solution root, then connects a runtime and waits up to twenty seconds for its connect callback.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ZenroRio;

namespace Galnodex.Tests
{
    /// <summary>
    /// Connects Runtime instances through the built runtime stand-in (stubs/RuntimeStandIn), which
    /// Runtime.Connect starts as its launcher.
    /// </summary>
    internal static class StandIn
    {
        /// <summary>
        /// Computed once at type initialization, so every test shares the same launcher path.
        /// </summary>
        public static readonly string LauncherPath = FindLauncher();

        public static RuntimeOptions Options(string uuid = null)
        {
            // Without a uuid, each call gets a fresh GUID, so separate runtimes have distinct ids.
            return new RuntimeOptions { Version = "1.0.0-tests", UUID = uuid ?? Guid.NewGuid().ToString(), LauncherPath = LauncherPath };
        }

        public static async Task<Runtime> ConnectAsync(string uuid = null)
        {
            var runtime = Runtime.GetRuntimeInstance(Options(uuid));
            var connected = new TaskCompletionSource<bool>();
            runtime.Connect(() => connected.TrySetResult(true));
            await Within(connected.Task);
            return runtime;
        }

        public static async Task<T> Within<T>(Task<T> task)
        {
            // If the twenty-second delay finishes first, a TimeoutException is thrown and the task
            // keeps running.
            if (await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(20))) != task)
            {
                throw new TimeoutException();
            }
            // Awaiting again yields the result or rethrows the task's own exception.
            return await task;
        }

        private static string FindLauncher()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Galnodex.sln")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "stubs", "RuntimeStandIn", "bin", "Debug", "net10.0", "RuntimeStandIn");
        }
    }
}
