using Newtonsoft.Json.Linq;
using ZenroRio.PlatformAPI;
using ZenroRio.PlatformAPI.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZenroRio
{
    /// <summary>
    /// An application in the runtime, identified by its uuid. Its events are routed through an
    /// EventMapper keyed by the "application" topic and its uuid, for any window name.
    /// </summary>
    public class Application : IGalnodexEntity
    {
        private readonly EventMapper applicationEvents;

        internal Application(string uuid, Runtime runtime)
        {
            Uuid = uuid;
            Name = uuid;
            Runtime = runtime;
            applicationEvents = runtime.GetEventMapper(this, "application", uuid, null);
        }

        /// <summary>
        /// Creates the application in the runtime from its options; Start runs it.
        /// </summary>
        public Application(ApplicationOptions options, Runtime runtime, AckCallback callback, AckCallback errorCallback) : this(options.UUID, runtime)
        {
            Name = options.Name;
            Runtime.DesktopConnectionInternal.sendAction("create-application", options.getJsonCopy(), callback, errorCallback, this);
        }

        public Runtime Runtime { get; }
        public string Uuid { get; }
        public string Name { get; }

        internal event EventHandler<ApplicationEventArgs> PlatformApiReady
        {
            add { applicationEvents.Add(ApplicationEventType.PlatformApiReady, value); }
            remove { applicationEvents.Remove(ApplicationEventType.PlatformApiReady, value); }
        }

        internal event EventHandler<WindowEventArgs> WindowCreated
        {
            add { applicationEvents.Add(WindowEventType.WindowCreated, value); }
            remove { applicationEvents.Remove(WindowEventType.WindowCreated, value); }
        }

        /// <summary>
        /// Runs the application: the runtime opens its main window, named after the uuid.
        /// </summary>
        public void Start(AckCallback callback, AckCallback errorCallback)
        {
            Runtime.DesktopConnectionInternal.sendAction("run-application", new JObject { { "uuid", Uuid } }, callback, errorCallback, this);
        }

        /// <summary>
        /// Creates a window in this application; the runtime names it when the options give no name.
        /// </summary>
        public async Task<Window> CreateChildWindowAsync(WindowOptions options)
        {
            var identity = await Runtime.DesktopConnectionInternal.SendActionAsync<Identity>("create-child-window", new { uuid = Uuid, options }, this).ConfigureAwait(false);
            return WrapWindow(identity.Name);
        }

        public Task CloseAsync(bool force = false)
        {
            return Runtime.DesktopConnectionInternal.SendActionAsync<Task>("close-application", new { uuid = Uuid, force }, this);
        }

        /// <summary>
        /// The open windows of the application, without its main (or platform provider) window.
        /// </summary>
        internal async Task<IEnumerable<Window>> GetChildWindowsAsync()
        {
            var identities = await Runtime.DesktopConnectionInternal.SendActionAsync<List<Identity>>("get-child-windows", new { uuid = Uuid }, this).ConfigureAwait(false);
            return identities.Select(identity => Runtime.GetWindow(identity.UUID, identity.Name)).ToList();
        }

        internal Window WrapWindow(string name)
        {
            return Runtime.GetWindow(Uuid, name);
        }

        internal PlatformView WrapView(string name)
        {
            return Runtime.GetView(Uuid, name);
        }
    }
}
