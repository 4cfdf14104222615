using Newtonsoft.Json;
using ZenroRio.Messaging;
using System.Threading.Tasks;

namespace ZenroRio.PlatformAPI.Layout
{
    /// <summary>
    /// A layout unique to a PlatformView instance.
    /// </summary>
    public class PlatformLayout
    {
        /// <summary>
        /// The identity of the window that holds the layout, not of a view.
        /// </summary>
        internal Identity identity;
        Platform platform;

        /// <summary>
        /// Constructor for class PlatformLayout.
        /// </summary>
        /// <param name="windowIdentity">Identity of the window containing the PlatformView.</param>
        /// <param name="platform">Platform object containing the window's environment.</param>
        public PlatformLayout(Identity windowIdentity, Platform platform)
        {
            this.identity = windowIdentity;
            this.platform = platform;
        }

        /// <summary>
        /// This is read on every call, so it reflects whatever channelClient the platform holds at
        /// that moment.
        /// </summary>
        private ChannelClient client
        {
            get 
            {
                return platform.channelClient;
            }
        }

        /// <summary>
        /// Snapshot of the layout for the window containing this PlatformView.
        /// </summary>
        /// <returns>Returns a promise containing a snapshot of the layout.</returns>
        public Task<PlatformLayoutConfiguration> GetLayoutConfigurationAsync()
        {
            var data = new
            {
                identity = identity
            };

            return client.DispatchAsync<PlatformLayoutConfiguration>(
                PlatformApiConstants.GetFrameSnapshot,
                data
            );
        }

        /// <summary>
        /// Replaces the current layout of a platform view with the given layout.
        /// </summary>
        /// <param name="layout">New PlatformLayoutConfiguration for a platform view's parent layout.</param>
        /// <returns>A promise containing a snapshot of all our views.</returns>
        public Task ReplaceLayoutAsync(PlatformLayoutConfiguration layout)
        {
            // The window is looked up by name within platform.Application, so identity.UUID takes
            // no part in this lookup.
            Window window = platform.Application.WrapWindow(identity.Name);
            // The source holds the dispatch's task; the returned task is unwrapped, so it completes
            // with the dispatch itself.
            TaskCompletionSource<Task> tcs = new TaskCompletionSource<Task>();
            window.getOptions(delegate (WindowOptions options)
            {
                // This changes the fetched options in place, and the whole options object is sent
                // with the new layout, not just the layout.
                options.Layout = layout;
                object data = new { identity = identity, options = options };
                tcs.SetResult(this.client.DispatchAsync(PlatformApiConstants.ReplaceLayout, data));
            }, delegate (Ack error)
            {
                // When fetching the options fails, the returned task faults with
                // RuntimeApiException and nothing is dispatched.
                tcs.SetException(new RuntimeApiException(error));
            });
            return tcs.Task.Unwrap();
        }

        /// <summary>
        /// Applies the given platform layout preset to this view's parent layout.
        /// </summary>
        /// <param name="options">Preset options for this view's parent layout.</param>
        /// <returns>A snapshot of the layout.</returns>
        public Task ApplyPresetAsync(PresetLayoutOptions options)
        {
            var data = new { identity = identity, presetOptions = options };
            return this.client.DispatchAsync(PlatformApiConstants.ApplyPresetLayout, data);
        }
    }
}
