using Newtonsoft.Json.Linq;
using ZenroRio.Api.Models.Frame;
using ZenroRio.EventArguments;
using System;

namespace ZenroRio
{
    /// <summary>
    /// Runtime wrapper for Frame
    ///
    /// These are the Frame-specific events:
    ///
    ///     Disconnected- Notification raised when the underlying Frame is no longer available.
    ///     <seealso cref="ZenroRio.EventArguments.FrameEventArgs"/>
    ///
    /// Syntax :
    ///
    ///     `Frame.Disconnected += delegate(object sender, FrameEventArgs e) {
    ///           //Event handling code
    ///      }`;
    /// <para/>
    /// </summary>
    internal sealed class Frame : IGalnodexEntity
    {
        private readonly EventMapper mEventMapper;

        /// The event topic used for frame events
        private const string EVENT_TOPIC = "frame";

        /// <summary>
        /// Frame uuid
        /// </summary>
        public String Uuid { get; private set; }

        /// <summary>
        /// Frame name
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Frame parent window
        /// </summary>
        public Window ParentWindow { get; private set; }

        /// <summary>
        /// Runtime instance
        /// </summary>
        public Runtime Runtime { get; private set; }

        #region events
        
        /// <summary>
        /// Notification that the frame has been disconnected.
        /// </summary>
        public event EventHandler<FrameEventArgs> Disconnected;

        #endregion
        
        /// <summary>
        /// Registers this frame with the runtime's event mapper under the "frame" topic, keyed by
        /// uuid and name, so the runtime can route frame events back to it.
        /// </summary>
        internal Frame(string uuid, string name, Runtime runtime)
        {
            Uuid = uuid;
            Name = name;
            Runtime = runtime;
            mEventMapper = Runtime.GetEventMapper(this, EVENT_TOPIC, Uuid, Name);
        }

        /// <summary>
        /// This constructor does not call GetEventMapper, so mEventMapper stays null for frames
        /// created with a parent window.
        /// </summary>
        internal Frame(string uuid, string name, Runtime runtime, Window window)
        {
            Uuid = uuid;
            Name = name;
            Runtime = runtime;
            ParentWindow = window;
        }

        /// <summary>
        /// Gets the frame info
        /// </summary>
        public void getInfo(Action<FrameInfo> callback, AckCallback errorCallback = null)
        {
            // The callback is required because the frame info is only delivered through it;
            // errorCallback may be null.
            if (callback == null)
            {
                throw new ArgumentNullException("callback", "No callback was passed in");
            }

            JObject payload = new JObject
            {
                { "uuid", Uuid },
                { "name", Name }
            };

            // Sends the uuid and name to the runtime; the ack handler converts the returned data
            // into FrameInfo before calling the callback, and errorCallback goes straight to the
            // connection.
            Runtime.DesktopConnectionInternal.sendAction("get-frame-info", payload, new AckCallback(ack =>
            {
                var data = ack.getData().ToObject<FrameInfo>();
                callback(data);
            }), errorCallback, this);
        }

        /// <summary>
        /// Notifies our consumer that the frame is disconnected
        /// </summary>
        internal void OnFrameDisconnected()
        {
            // With no subscribers, a disconnect notification is silently dropped.
            if (Disconnected != null)
            {
                var eventArgs = new FrameEventArgs
                {
                    EventType = FrameEventType.Disconnected,
                    Frame = this
                };

                // Subscribers are invoked synchronously on the calling thread, with this frame as
                // both sender and the event's Frame.
                Disconnected(this, eventArgs);
            }
        }
    }
}
