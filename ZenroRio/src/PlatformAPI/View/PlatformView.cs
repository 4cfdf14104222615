using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenroRio.PlatformAPI.EventArguments.View;
using System;
using System.Threading.Tasks;

namespace ZenroRio.PlatformAPI.View
{
    /// <summary>
    /// Wraps one view hosted by the runtime; its events are routed through an EventMapper keyed by
    /// the "view" topic and this view's uuid and name.
    /// </summary>
    public class PlatformView : WebContents, IGalnodexEntity
    {
        /// <summary>
        /// Created once in the constructor, so every event accessor below relies on it being set
        /// before any handler is added.
        /// </summary>
        private EventMapper viewEvents;

        #region public properties

        public Identity Identity { get; set; }

        public Identity ParentWindowIdentity { get; set; }

        internal DesktopConnectionInternal Connection => Runtime.DesktopConnectionInternal;

        #endregion public properties

        private string EventTopic => "view";

        /// <summary>
        /// The identity must be non-null, because its UUID and Name are read straight away to set
        /// Uuid and Name.
        /// </summary>
        internal PlatformView(Runtime runtime, Identity identity) : base(runtime, identity)
        {
            Uuid = identity.UUID;
            Name = identity.Name;

            Identity = identity;
            Runtime = runtime;

            // Runtime is assigned just above, but this call uses the runtime parameter directly,
            // so it does not depend on that ordering.
            viewEvents = runtime.GetEventMapper(this, EventTopic, identity.UUID, identity.Name);
        }

        public Runtime Runtime { get; }
        public string Uuid { get; }
        public string Name { get; }

        /**
        * Fires every time a View crashes
        *
        * @event
        * @type {ViewCrashedEvent}
        * @name  PlatformAPI.View#view-crashed
        */
        public event EventHandler<ViewCrashedEventArgs> ViewCrashed
        {
            add
            {
                viewEvents.Add(ViewEventType.Crashed, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.Crashed, value);
            }
        }

        /**
         * Fires when the view has been created
         *
         * @event
         * @type {ViewCreatedEvent}
         * @name  PlatformAPI.View#view-created
         */
        public event EventHandler<ViewCreatedEventArgs> ViewCreated
        {
            add
            {
                viewEvents.Add(ViewEventType.Created, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.Created, value);
            }
        }

        /**
        * Fires when the view is destroyed
        *
        * @event
        * @type {ViewDestroyedEvent}
        * @name  PlatformAPI.View#view-destroyed
        */
        public event EventHandler<ViewDestroyedEventArgs> ViewDestroyed
        {
            add
            {
                viewEvents.Add(ViewEventType.Destroyed, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.Destroyed, value);
            }
        }
        /**
        * Fires when the view did change theme color
        *
        * @event
        * @type {ViewDidChangeThemeColorEvent}
        * @name  PlatformAPI.View#did-change-theme-color
        */
        public event EventHandler<ViewDidChangeThemeColorEventArgs> DidChangeThemeColor
        {
            add
            {
                viewEvents.Add(ViewEventType.DidChangeThemeColor, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.DidChangeThemeColor, value);
            }
        }
        /**
        * Fires when a attached view complete to download a file
        *
        * @event
        * @type {ViewFileDownloadCompleteEvent}
        * @name  PlatformAPI.View#view-file-download-completed
        */
        public event EventHandler<ViewFileDownloadCompleteEventArgs> ViewFileDownloadCompleted
        {
            add
            {
                viewEvents.Add(ViewEventType.FileDownloadCompleted, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.FileDownloadCompleted, value);
            }
        }
        /**
        * Fires when a attached view report the download progress of a file
        *
        * @event
        * @type {ViewFileDownloadProgressEvent}
        * @name  PlatformAPI.View#view-file-download-progress
        */
        public event EventHandler<ViewFileDownloadProgressEventArgs> ViewFileDownloadProgress
        {
            add
            {
                viewEvents.Add(ViewEventType.FileDownloadProgress, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.FileDownloadProgress, value);
            }
        }
        /**
        * Fires when a attached view started to download a file
        *
        * @event
        * @type {ViewFileDownloadStartedEvent}
        * @name  PlatformAPI.View#view-file-download-started
        */
        public event EventHandler<ViewFileDownloadStartedEventArgs> ViewFileDownloadStarted
        {
            add
            {
                viewEvents.Add(ViewEventType.FileDownloadStarted, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.FileDownloadStarted, value);
            }
        }
        /**
        * Fires when the view is hidden
        *
        * @event
        * @type {ViewHiddenEvent}
        * @name  PlatformAPI.View#view-hidden
        */
        public event EventHandler<ViewHiddenEventArgs> ViewHidden
        {
            add
            {
                viewEvents.Add(ViewEventType.Hidden, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.Hidden, value);
            }
        }
        /**
        * Fires when a hotkey is triggered
        *
        * @event
        * @type {ViewHotkeyEvent}
        * @name  PlatformAPI.View#view-hotkey-triggered
        */
        public event EventHandler<ViewHotkeyEventArgs> ViewHotkeyTriggered
        {
            add
            {
                viewEvents.Add(ViewEventType.Hotkey, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.Hotkey, value);
            }
        }
        /**
        * Fires when the view navigation is being intercepted
        *
        * @event
        * @type {ViewNavigationRejectedEvent}
        * @name  PlatformAPI.View#view-navigation-rejected
        */
        public event EventHandler<ViewNavigationRejectedEventArgs> ViewNavigationRejected
        {
            add
            {
                viewEvents.Add(ViewEventType.NavigationRejected, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.NavigationRejected, value);
            }
        }
        /**
        * Fires when the option has been updated on a view
        *
        * @event
        * @type {ViewOptionsChangedEvent}
        * @name  PlatformAPI.View#view-options-changed
        */
        public event EventHandler<ViewOptionsChangedEventArgs> ViewOptionsChanged
        {
            add
            {
                viewEvents.Add(ViewEventType.OptionsChanged, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.OptionsChanged, value);
            }
        }
        /**
        * Fires when the favicon of a web page has been updated
        *
        * @event
        * @type {ViewPageFaviconUpdatedEvent}
        * @name  PlatformAPI.View#page-favicon-updated
        */
        public event EventHandler<ViewPageFaviconUpdatedEventArgs> ViewPageFaviconUpdated
        {
            add
            {
                viewEvents.Add(ViewEventType.PageFaviconUpdated, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.PageFaviconUpdated, value);
            }
        }
        /**
        * Fires when the title of a web page has been updated
        *
        * @event
        * @type {ViewPageTitleUpdatedEvent}
        * @name  PlatformAPI.View#page-title-updated
        */
        public event EventHandler<ViewPageTitleUpdatedEventArgs> ViewPageTitleUpdated
        {
            add
            {
                viewEvents.Add(ViewEventType.PageTitleUpdated, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.PageTitleUpdated, value);
            }
        }
        /**
        * Fires when a view resource failed to load
        *
        * @event
        * @type {ViewResourceLoadFailedEvent}
        * @name  PlatformAPI.View#resource-load-failed
        */
        public event EventHandler<ViewResourceLoadFailedEventArgs> ViewResourceLoadFailed
        {
            add
            {
                viewEvents.Add(ViewEventType.ResourceLoadFailed, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.ResourceLoadFailed, value);
            }
        }
        /**
        * Fires when a view resource start to load
        *
        * @event
        * @type {ViewResourceResponseReceivedEvent}
        * @name  PlatformAPI.View#resource-response-received
        */
        public event EventHandler<ViewResourceResponseReceivedEventArgs> ViewResourceResponseReceived
        {
            add
            {
                viewEvents.Add(ViewEventType.ResourceResponseReceived, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.ResourceResponseReceived, value);
            }
        }
        /**
        * Fires when the view is shown
        *
        * @event
        * @type {ViewShownEvent}
        * @name  PlatformAPI.View#view-show
        */
        public event EventHandler<ViewShownEventArgs> ViewShown
        {
            add
            {
                viewEvents.Add(ViewEventType.Shown, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.Shown, value);
            }
        }
        /**
         * Fires when the target of view has been updated
         *
         * @event
         * @type {ViewTargetChangedEvent}
         * @name  PlatformAPI.View#view-target-changed
         */
        public event EventHandler<ViewTargetChangedEventArgs> ViewTargetChanged
        {
            add
            {
                viewEvents.Add(ViewEventType.TargetChanged, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.TargetChanged, value);
            }
        }
        /**
        * Fires when attached view gains focus
        *
        * @event
        * @type {ViewFocusedEvent}
        * @name  PlatformAPI.View#view-focused
        */
        public event EventHandler<ViewFocusedEventArgs> ViewFocused
        {
            add
            {
                viewEvents.Add(ViewEventType.ViewFocused, value);
            }
            remove
            {
                viewEvents.Remove(ViewEventType.ViewFocused, value);
            }
        }

        /// <summary>
        /// The message carries this view's own Identity as viewIdentity and the argument as target.
        /// </summary>
        public Task AttachViewAsync(Identity target)
        {
            return Connection.SendActionAsync<Task>(
            PlatformApiConstants.AttachView, new { viewIdentity = Identity, target }, this);
        }

        /**
        * Destroys this view
        * @returns { Promise.<Void> } returns a Promise that is fulfilled when this operation is complete.
        * @tutorial PlatformAPI.View-delete
        */
        public Task DestroyViewAsync()
        {
            // The call runs on a thread-pool task and the returned task completes once sendAction
            // returns; no reply from the runtime is awaited.
            return Task.Run(() =>
            {
                Connection.sendAction(
                    PlatformApiConstants.DestroyView,
                    JObject.FromObject(new { viewIdentity = Identity })
                );
            });
        }

        /// <summary>
        /// The returned task completes with a new wrapper built from this view's Uuid and
        /// options.Name, right after the send returns, without waiting for the runtime to confirm
        /// the creation.
        /// </summary>
        public Task<PlatformView> CreateViewAsync(ViewCreationOptions options)
        {
            var viewTsc = new TaskCompletionSource<PlatformView>();

            // If sendAction throws, or options is null, the returned task faults with that
            // exception.
            Task.Run(() =>
            {
                Connection.sendAction(
                    PlatformApiConstants.CreateView,
                    JObject.FromObject(new { viewCreationOptions = options, target = Uuid })
                );

                // The new view takes this view's Uuid, so options.Name is what makes the new
                // view's identity distinct.
                viewTsc.SetResult(Wrap(Runtime, Uuid, options.Name));
            }).ContinueWith(run => viewTsc.SetException(run.Exception.InnerExceptions), TaskContinuationOptions.OnlyOnFaulted);

            return viewTsc.Task;
        }

        /**
        * Get the Window this view is currently attached to
        * @returns { Promise.<Window> } Returns a Promise that resolves with the Window
        */
        public async Task<Window> GetCurrentWindowAsync()
        {
            var message = JObject.FromObject(new
            {
                uuid = Identity.UUID,
                name = Identity.Name
            });

            // The reply is the identity of the hosting window, which is then wrapped through its
            // application.
            var identity = await Connection.SendActionAsync<Identity>("get-view-window", message, this).ConfigureAwait(false);
            return Runtime.WrapApplication(identity.UUID).WrapWindow(identity.Name);
        }

        /**
         * Returns an options object used to create this view
         * @private
         * @returns { Promise.<ViewCreationOptions> }
         */
        internal Task<ViewCreationOptions> GetViewOptionsAsync()
        {
            JObject message = JObject.FromObject(new
            {
                uuid = Identity.UUID,
                name = Identity.Name
            });
            return Connection.SendActionAsync<ViewCreationOptions>("get-view-options", message, this);
        }

        /**
         * Update this View's options using its identity.
         * @private
         * @param {Object} options options to update
         * @returns {Promise} ack from core when call has returned
         * @tutorial PlatformAPI.View-updateOptions
         */
        internal Task UpdateOptionsAsync(ViewOptions options)
        {
            return Task.Run(() =>
            {
                JObject message = JObject.FromObject(new
                {
                    uuid = Identity.UUID,
                    name = Identity.Name,
                    options = options
                });

                Connection.sendAction("update-view-options", message);
            });
        }

        /// <summary>
        /// Only urls, uuid and name go into the message; the handler argument is never used in this
        /// method.
        /// </summary>
        internal async Task SetCustomWindowHandler(System.Collections.Generic.IEnumerable<string> urls, Action<WindowOptions> handler)
        {
            JObject message = JObject.FromObject(new
            {
                uuid = Identity.UUID,
                name = Identity.Name,
                urls = urls
            });

            await Connection.SendActionAsync<string>("set-custom-window-handler", message, this);
        }

        /// <summary>
        /// Creates a PlatformView for the given uuid and name.
        /// </summary>
        private PlatformView Wrap(Runtime runtime, string uuid, string name)
        {
            return new PlatformView(runtime, new Identity
            {
                Name = name,
                UUID = uuid
            });
        }
    }
}
