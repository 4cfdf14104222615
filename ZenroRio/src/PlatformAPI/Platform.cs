using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;

using ZenroRio.Api;
using ZenroRio.Api.Request.Options;
using ZenroRio.Logging;
using ZenroRio.Messaging;
using ZenroRio.PlatformAPI.View;

namespace ZenroRio.PlatformAPI
{
    /// <summary>
    /// Represents a Platform instance. Allows creation of views and containers. NOTE: To create a Platform with the ZenroRio .NET wrapper API, you must use <see cref="Launcher.LaunchAsDesktopOwnerAsync(LauncherManifest, AckCallback, AckCallback, object)"/>
    /// </summary>
    public sealed class Platform
    {
        /// <summary>
        /// The backing application object for the platform.
        /// </summary>
        public Application Application;

        internal ChannelClient channelClient;

        internal Platform(Application application, ChannelClient client)
        {
            this.channelClient = client;
            this.Application = application;
            // The map starts empty. InitializeAsync and each refresh fill it from the runtime.
            PlatformWindows = new Dictionary<Window, IEnumerable<PlatformView>>();
        }

        /// <summary>
        /// A dictionary of GalnoDex windows that are a part of the current platform.
        /// </summary>
        public Dictionary<Window, IEnumerable<PlatformView>> PlatformWindows { get; internal set; }

        /// <summary>
        /// Returns the UUID of the platform.
        /// </summary>
        public string UUID => this.Application.Uuid;

        /// <summary>
        /// Returns the platform Identity. See <see cref="Identity"/> for more information.
        /// </summary>
        internal Identity Identity => new Identity { Name = this.Application.Uuid, UUID = this.Application.Uuid };

        /// <summary>
        /// Applies a given snapshot, manifest, or layout to the current platform.
        /// </summary>
        /// <param name="requestedSnapshot">Defines window-level properties for a snapshot.</param>
        /// <param name="options">Process-wide options</param>
        /// <returns>Task completes when the platform is ready for more work.</returns>
        public async Task ApplySnapshotAsync(Snapshot requestedSnapshot, ApplySnapshotOptions options = null)
        {
            // A snapshot with no windows is rejected before anything is sent. This applies to the
            // URL overload too, since it ends here.
            if (requestedSnapshot == null || requestedSnapshot.Windows == null || !requestedSnapshot.Windows.Any())
            {
                throw new ArgumentException("Requested snapshot must be a valid Snapshot object, or a url or filepath to such an object.");
            }

            // The anonymous object's property names, snapshot and options, become the payload
            // keys. Options may be null.
            await channelClient.DispatchAsync(PlatformApiConstants.ApplySnapshot, new { snapshot = requestedSnapshot, options });
            // After the snapshot is applied, the window map is rebuilt from the runtime.
            await this.refreshPlatformWindows();
        }

        private async Task refreshPlatformWindows()
        {
            // A new dictionary replaces the old one, so closed windows drop out. Callers holding
            // the previous reference keep the old contents.
            this.PlatformWindows = new Dictionary<Window, IEnumerable<PlatformView>>();
            foreach (var window in await this.Application.GetChildWindowsAsync())
            {
                var windowViews = await window.GetViewsAsync();
                this.PlatformWindows[window] = windowViews;

            }
        }

        /// <summary>
        /// Applies a snapshot via it's url. Can accept a snapshot url or the url of an application manifest.
        /// </summary>
        /// <param name="requestedSnapshotUrl"> Defines window-level properties for a snapshot.</param>
        /// <param name="options">Process-wide options.</param>
        /// <returns>Task completes when the platform is ready for more work.</returns>
        public Task ApplySnapshotAsync(string requestedSnapshotUrl, ApplySnapshotOptions options = null)
        {
            var payload = new JObject();
            payload["manifestUrl"] = requestedSnapshotUrl;
            var tsc = new TaskCompletionSource<Task>();
            // The manifest is fetched over the runtime connection, not the channel, and its "data"
            // object is then applied through the Snapshot overload.
            this.Application.Runtime.DesktopConnectionInternal.sendAction(PlatformApiConstants.GetApplicationManifest, payload, ack =>
            {
                Snapshot snapshot = ack.getJsonObject()["data"].ToObject<Snapshot>();
                tsc.SetResult(ApplySnapshotAsync(snapshot, options));
            },
            nack =>
            {
                // A nack faults the returned task with RuntimeApiException.
                tsc.SetException(new RuntimeApiException(nack));
            }, this);
            return tsc.Task.Unwrap();
        }

        /// <summary>
        /// Closes a given view.
        /// </summary>
        /// <param name="viewIdentity">The identity of the view to close.</param>
        /// <returns>Task completes when the view has closed.</returns>
        public async Task CloseViewAsync(Identity viewIdentity)
        {
            // Order: notify the runtime using the platform identity, close the view over the
            // channel, then refresh the window map.
            await this.Application.Runtime.DesktopConnectionInternal.SendActionAsync<object>("platform-close-view", Identity, this);
            await channelClient.DispatchAsync(PlatformApiConstants.CloseView, new { viewIdentity });
            await this.refreshPlatformWindows();
        }

        /// <summary>
        /// Closes a given view.
        /// </summary>
        /// <param name="view">The view to close.</param>
        /// <returns>Task completes when the view has closed.</returns>
        public Task CloseViewAsync(PlatformView view)
        {
            // Unlike the Identity overload, this one does not refresh PlatformWindows.
            return this.channelClient.DispatchAsync(PlatformApiConstants.CloseView, new { viewIdentity = view.Identity });
        }

        /// <summary>
        /// Creates a new view.
        /// </summary>
        /// <param name="options">Defines arguments for creating a view. The only required field is url.</param>
        /// <param name="target">The identity entity that will host the view. If no target is specified, the view will be added to a window owned by the app.</param>
        /// <returns>The created view.</returns>
        public async Task<PlatformView> CreateViewAsync(ViewCreationOptions options, Identity target = null)
        {
            // Only identity.name from the result is used, and the view is wrapped locally by name.
            var viewResult = JObject.FromObject(await channelClient.DispatchAsync<object>(PlatformApiConstants.CreateView, new { options, target }));
            var viewIdentity = viewResult["identity"].ToObject<Identity>();
            return this.Application.WrapView(viewIdentity.Name);
        }

        /// <summary>
        /// Creates a new container window where views can be hosted.
        /// </summary>
        /// <param name="options">Defines the properties necessary to create a view container window. The only required properties here are platform and url.</param>
        /// <returns>The created window.</returns>
        public async Task<Window> CreateWindowAsync(PlatformWindowOptions options)
        {
            // The reply is expected to hold identity.name, which is used to wrap the new window.
            var windowResult = await channelClient.DispatchAsync<JObject>(PlatformApiConstants.CreateViewContainer, options);
            var windowName = windowResult["identity"]["name"].Value<string>();
            return this.Application.WrapWindow(windowName);
        }

        /// <summary>
        /// The current state of the web to desktop as per DOM placement of views on windows owned by the application.
        /// </summary>
        /// <returns>The current snapshot.</returns>
        public Task<Snapshot> GetSnapshotAsync()
        {
            return channelClient.DispatchAsync<Snapshot>(PlatformApiConstants.GetSnapshot);
        }

        /// <summary>
        /// Quits the platform.
        /// </summary>
        /// <returns>Task completes when the platform has quit.</returns>
        public Task QuitPlatformAsync()
        {
            return channelClient.DispatchAsync(PlatformApiConstants.QuitPlatform);
        }

        internal async Task InitializeAsync()
        {
            // ConfigureAwait(false) lets the continuations run without the caller's
            // synchronization context.
            var windows = await this.Application.GetChildWindowsAsync().ConfigureAwait(false);
            foreach (var window in windows)
            {
                var windowViews = await window.GetViewsAsync().ConfigureAwait(false);

                // The assignment runs only inside this loop, so a window with no views is not
                // added to the map.
                foreach (var view in windowViews)
                {
                    this.PlatformWindows[window] = windowViews;
                }
            }
        }
    }

    /// <summary>
    /// Action names sent to the platform provider over the channel. GetApplicationManifest is the
    /// exception: it is sent through sendAction.
    /// </summary>
    internal static class PlatformApiConstants
    {
        internal static string GetApplicationManifest = "get-application-manifest";
        internal static string ApplySnapshot = "apply-snapshot";
        internal static string GetSnapshot = "get-snapshot";
        internal static string QuitPlatform = "quit";
        internal static string CreateViewContainer = "create-view-container";

        internal static string CreateView = "create-view";
        internal static string AttachView = "attach-view";
        internal static string DestroyView = "destroy-view";
        internal static string ShowView = "show-view";
        internal static string HideView = "hide-view";
        internal static string SetViewBounds = "set-view-bounds";
        internal static string GetViewBounds = "get-view-bounds";
        internal static string GetViewInfo = "get-view-info";
        internal static string GetOptions = "get-options";

        internal static string SetCustomWindowHandler = "set-custom-window-handler";

        internal static string CloseView = "close-view";
        internal static string ReplaceLayout = "replace-layout";

        internal static string GetFrameSnapshot = "get-frame-snapshot";
        internal static string ApplyPresetLayout = "apply-preset-layout";
    }
}
