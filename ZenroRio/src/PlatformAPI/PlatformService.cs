using ZenroRio.Messaging;
using ZenroRio.PlatformAPI.EventArguments.Window;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZenroRio.PlatformAPI
{
    /// <summary>
    /// This is the entry point that turns options or a manifest into a running Platform. Its tasks
    /// complete only after the first non-provider window reports its layout is ready.
    /// </summary>
    public static class PlatformService
    {
        /// <summary>
        /// Starts up a platform provider, if one isn't already defined via <paramref name="platformOptions">platformOptions</paramref> 'ProviderUrl'.
        /// </summary>
        /// <param name="platformOptions"></param>
        /// <returns>Task of Platform for the asynchronous calls.</returns>
        [Obsolete("StartPlatformAsync is deprecated. Use the DesktopSystem.LaunchFromManifestAsync.")]
        public static Task<Platform> StartPlatformAsync(PlatformOptions platformOptions, Runtime runtimeInstance)
        {
            // Completion is driven by runtime events, not by the create call, so a
            // TaskCompletionSource bridges those callbacks to the returned task.
            var tcs = new TaskCompletionSource<Platform>();

            // The caller sees this exception synchronously, before any task is returned.
            if (!runtimeInstance.IsConnected)
            {
                throw new Exception("You must be connected to a runtime before attempting to start Platform.");
            }

            // The continuation runs only once creation has finished. Initialization then uses the
            // created application; a failed or cancelled creation ends the returned task the same way.
            runtimeInstance.CreatePlatformAsync(platformOptions).ContinueWith(application =>
            {
                if (application.IsCanceled)
                {
                    tcs.SetCanceled();
                }
                else if (application.IsFaulted)
                {
                    tcs.SetException(application.Exception.InnerExceptions);
                }
                else
                {
                    initPlatform(runtimeInstance, application.Result, tcs);
                }
            });

            return tcs.Task;
        }

        /// <summary>
        /// Starts up a platform provider with a manifest. The manifest file should contain platform configurations.
        /// </summary>
        /// <param name="manifestUrl"> path to the JSON manifest on disk or web server</param>
        /// <param name="runtimeInstance"></param>
        /// <returns>Task of Platform for the asynchronous calls.</returns>
        public static Task<Platform> StartPlatformAsync(string manifestUrl, Runtime runtimeInstance)
        {          
            // The manifest path uses a callback instead of a task, but it completes through the
            // same TaskCompletionSource flow.
            var tcs = new TaskCompletionSource<Platform>();

            runtimeInstance.CreatePlatformFromManifest(manifestUrl, application =>
            {
                initPlatform(runtimeInstance, application, tcs);
            }, nack => tcs.SetException(new RuntimeApiException(nack)));

            return tcs.Task;
        }

        /// <summary>
        /// This wires three one-shot handlers in a fixed order: API ready, then window created,
        /// then layout ready. Only the layout handler completes the task.
        /// </summary>
        private static void initPlatform(Runtime runtimeInstance, Application application, TaskCompletionSource<Platform> tcs)
        {
            // The handlers are declared as null first so each lambda can refer to itself when it
            // unsubscribes.
            EventHandler<ApplicationEventArgs> platformReady = null;
            EventHandler<WindowEventArgs> windowCreated = null;
            EventHandler<PlatformLayoutReadyEventArgs> platformLayoutReady = null;

            ChannelClient channelClient = null;
            Platform platform = null;
            Window mainWindow = null;
            int tracking = 0;

            // This handler is detached first so it runs at most once, even if the event fires
            // again.
            platformReady = async (s, e) =>
            {
                try
                {
                    application.PlatformApiReady -= platformReady;

                    // The channel name is derived from the application UUID. For example, UUID
                    // "abc" gives "custom-frame-abc".
                    channelClient = runtimeInstance.InterApplicationBus.Channel.CreateClient("custom-frame-" + application.Uuid);
                    await channelClient.ConnectAsync();

                    // The Platform is assigned only after the channel connects. The window handler
                    // waits on this assignment.
                    platform = new Platform(application, channelClient);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            };

            // Window events can arrive before the channel is connected. The handler polls every
            // 500 ms until the Platform exists. If API readiness fails, platform stays null and
            // this loop never ends.
            windowCreated = async (s, e) =>
            {
                while (platform == null)
                {
                    await Task.Delay(500).ConfigureAwait(false);
                }
                // Filter out the main-screen window event
                if (platform != null && platform.Application.Uuid != e.Window.Name && Interlocked.Exchange(ref tracking, 1) == 0)
                {
                    mainWindow = e.Window;
                    // Each window created before the platform existed has its own loop; only the
                    // first to get here is tracked, so only one main window ever gets the layout handler.
                    mainWindow.PlatformLayoutReady += platformLayoutReady;
                    application.WindowCreated -= windowCreated;
                }
            };

            platformLayoutReady = async (s, e) =>
            {
                try
                {
                    // The null check guards against the layout event arriving after references
                    // have been cleared.
                    if (mainWindow != null)
                    {
                        mainWindow.PlatformLayoutReady -= platformLayoutReady;
                    }

                    // The Platform is fully initialized before the task completes, so awaiting
                    // callers receive a ready object.
                    await platform.InitializeAsync().ConfigureAwait(false);
                    tcs.SetResult(platform);

                    // References are cleared so the captured closures no longer hold the window
                    // and handlers after completion.
                    mainWindow = null;
                    platformReady = null;
                    windowCreated = null;
                    platformLayoutReady = null;
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            };

            // Both subscriptions happen before Start, so early events from the starting
            // application are not missed.
            application.PlatformApiReady += platformReady;
            application.WindowCreated += windowCreated;

            application.Start(null, null);
        }
    }
}
