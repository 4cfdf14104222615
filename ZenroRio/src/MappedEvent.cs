using System;
using Newtonsoft.Json.Linq;

namespace ZenroRio
{
    internal class MappedEvent<TEventArgs> : IDisposable where TEventArgs : EventArgs
    {
        // Set to true when we've sent a subscribe request.
        private bool _subscribed;

        // Any callbacks that have been registered for this event.
        private EventHandler<TEventArgs> _eventHandlers;

        /// <summary>
        /// The constructor hooks the runtime's Connected and Disconnected events. These hooks keep
        /// the instance reachable until Dispose removes them.
        /// </summary>
        public MappedEvent(EventMapper parent, string eventType)
        {
            _subscribed = false;
            this.Parent = parent;
            this.EventType = eventType;

            // Connected and Disconnected events get dispatched from the runtime.
            this.Parent.Runtime.Connected += this.DesktopConnection_Connected;
            this.Parent.Runtime.Disconnected += this.DesktopConnection_Disconnected;
        }

        public event EventHandler<TEventArgs> Value
        {
            add
            {
                // Attaching a handler only subscribes while the connection is up. Otherwise the
                // Connected callback subscribes later.
                _eventHandlers += value;

                // If this is newly bound callback, and we don't yet have a subscription, go ahead and
                // request one from the desktop server.
                this.SubscribeIfNeeded();
            }
            remove
            {
                _eventHandlers -= value;

                // If this is the last callback removed, and we have a subscription, unsubscribe from
                // the desktop server.
                this.UnsubscribeIfNeeded();
            }
        }

        public EventMapper Parent { get; protected set; }

        public string EventType { get; protected set; }

        #region Private members
        private void SubscribeIfNeeded()
        {
            // There is at most one server subscription per instance, however many handlers are
            // attached.
            if (this.Parent.Runtime.DesktopConnectionInternal.IsConnected && _eventHandlers != null && !_subscribed)
            {
                this.Subscribe();
            }
        }

        private void UnsubscribeIfNeeded()
        {
            // The server subscription is released only when the last handler is gone.
            if (_eventHandlers == null && _subscribed)
            {
                this.Unsubscribe();
            }
        }

        private void Subscribe()
        {
            this.Parent.Runtime.DesktopConnectionInternal.AddMappedEventCallback(
                this.Parent.EventTopic, 
                this.Parent.Uuid,
                this.Parent.Name,
                this.EventType,
                new Action<JObject>(this.EventListener));
            _subscribed = true;
        }

        private void Unsubscribe()
        {
            // A new delegate is built for removal. It compares equal to the one used in Subscribe
            // because it has the same target and method.
            Parent.Runtime.DesktopConnectionInternal.RemoveMappedEventCallback(
                this.Parent.EventTopic, 
                this.Parent.Uuid,
                this.Parent.Name,
                this.EventType,
                new Action<JObject>(this.EventListener));
            _subscribed = false;
        }

        private void EventListener(JObject payload)
        {
            // The payload is deserialized into TEventArgs before the handlers run. A payload that
            // does not fit the type throws here.
            TEventArgs args = payload.ToObject<TEventArgs>();
            _eventHandlers?.Invoke(this.Parent.Sender, args);
        }

        #region Runtime Event Callbacks
        private void DesktopConnection_Connected(object sender, EventArgs e)
        {
            // The instance resubscribes on every connect, even with no handlers attached.
            this.Subscribe();
        }

        private void DesktopConnection_Disconnected(object sender, EventArgs e)
        {
            // A disconnect drops the server-side subscription, so only the local flag is cleared
            // and nothing is sent.
            _subscribed = false;
        }
        #endregion Runtime Event Callbacks
        #endregion Private members

        #region IDisposable Support
        // To detect redundant calls
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The server-side callback is released before the local state is cleared, even
                // while handlers remain.
                if (_subscribed)
                {
                    this.Unsubscribe();
                }
                _subscribed = false;
                _eventHandlers = null;

                this.Parent.Runtime.Connected -= this.DesktopConnection_Connected;
                this.Parent.Runtime.Disconnected -= this.DesktopConnection_Disconnected;


                disposedValue = true;
            }
        }

        ~MappedEvent()
        {
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
