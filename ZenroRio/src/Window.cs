using Newtonsoft.Json.Linq;
using ZenroRio.PlatformAPI;
using ZenroRio.PlatformAPI.EventArguments.Window;
using ZenroRio.PlatformAPI.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZenroRio
{
    /// <summary>
    /// A window in the runtime, identified by its application's uuid and its name. Wrappers with
    /// the same uuid and name are equal. Its events are routed through an EventMapper keyed by the
    /// "window" topic, uuid and name.
    /// </summary>
    public class Window : WebContents, IGalnodexEntity
    {
        private readonly EventMapper windowEvents;
        private IntPtr? handle;

        internal Window(string uuid, string name, Runtime runtime) : base(runtime, new Identity { UUID = uuid, Name = name })
        {
            Uuid = uuid;
            Name = name;
            Runtime = runtime;
            windowEvents = runtime.GetEventMapper(this, "window", uuid, name);
        }

        public Runtime Runtime { get; }
        public string Uuid { get; }
        public string Name { get; }

        private DesktopConnectionInternal Connection => Runtime.DesktopConnectionInternal;

        private JObject IdentityPayload => new JObject { { "uuid", Uuid }, { "name", Name } };

        internal event EventHandler<PlatformLayoutReadyEventArgs> PlatformLayoutReady
        {
            add { windowEvents.Add(WindowEventType.LayoutReady, value); }
            remove { windowEvents.Remove(WindowEventType.LayoutReady, value); }
        }

        public event EventHandler<WindowEventArgs> Closed
        {
            add { windowEvents.Add(WindowEventType.Closed, value); }
            remove { windowEvents.Remove(WindowEventType.Closed, value); }
        }

        public event EventHandler<WindowNavigationRejectedEventArgs> NavigationRejected
        {
            add { windowEvents.Add(WindowEventType.NavigationRejected, value); }
            remove { windowEvents.Remove(WindowEventType.NavigationRejected, value); }
        }

        /// <summary>
        /// The native handle the runtime reports for the window, asked once and then kept.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                if (handle == null)
                {
                    handle = new IntPtr(Connection.SendActionAsync<long>("get-window-native-id", IdentityPayload, this).GetAwaiter().GetResult());
                }
                return handle.Value;
            }
        }

        internal async Task<IEnumerable<PlatformView>> GetViewsAsync()
        {
            var identities = await Connection.SendActionAsync<List<Identity>>("get-window-views", IdentityPayload, this).ConfigureAwait(false);
            return identities.Select(identity => Runtime.GetView(identity.UUID, identity.Name)).ToList();
        }

        internal void getOptions(windowOptionsHandler callback, AckCallback errorCallback)
        {
            Connection.sendAction("get-window-options", IdentityPayload, ack => callback(ack.getData().ToObject<WindowOptions>()), errorCallback, this);
        }

        internal void Authenticate(string userName, string password, bool cancel)
        {
            var payload = IdentityPayload;
            payload["userName"] = userName;
            payload["password"] = password;
            payload["cancel"] = cancel;
            Connection.sendAction("window-authenticate", payload);
        }

        /// <summary>
        /// Tells the runtime that the embedded window's parent started moving.
        /// </summary>
        public void parentWindowMoveStartCalibration()
        {
            Connection.sendAction("parent-window-move-start-calibration", IdentityPayload);
        }

        /// <summary>
        /// Tells the runtime that the embedded window's parent has moved.
        /// </summary>
        public void parentWindowMovedCalibration()
        {
            Connection.sendAction("parent-window-moved-calibration", IdentityPayload);
        }

        public Task CloseAsync(bool force = false)
        {
            var payload = IdentityPayload;
            payload["force"] = force;
            return Connection.SendActionAsync<Task>("close-window", payload, this);
        }
    }
}
