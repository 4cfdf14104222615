/*
 * Represents one external application in the runtime: it subscribes to external-application events
 * through an EventMapper, tracks connection state from Connected and Disconnected events, and
 * fetches parent info on Started. GetInfoSync sends a get-external-application-info action and
 * blocks the calling thread on an AutoResetEvent until the ack or nak callback signals it or five
 * seconds pass. On an ack that names a parent, Parent is resolved through the runtime. Disposing
 * disposes the event mapper and the wait handle and releases the entity from the runtime.
 */
using Newtonsoft.Json.Linq;
using ZenroRio.Api;
using System;
using System.Threading;

namespace ZenroRio
{
    /// <summary>
    /// Represents an application which has been authorized to communicate with the
    /// ZenroRio runtime using the ZenroRio runtime client library.
    /// </summary>
    public sealed class ExternalApplication : IGalnodexEntity, IDisposable
    {
        #region  PRIVATE PROPERTIES
        private const string SystemEventTopic = "system";
        private const string ExternalApplicationEventTopic = "external-application";

        private EventMapper _externalAppEvents;
        /// <summary>
        /// Null until the first Connected or Disconnected event arrives, then true or false.
        /// </summary>
        private bool? _isConnected;
        /// <summary>
        /// Payload holding only the uuid, sent with the info request.
        /// </summary>
        private readonly JObject _noParamPayload;
        private readonly JObject _eventListenerPayload;

        /// <summary>
        /// Five seconds: how long GetInfoSync waits for a reply.
        /// </summary>
        private readonly TimeSpan AsyncTimeout = new TimeSpan(0, 0, 5);
        /// <summary>
        /// Starts unsignaled; set by either reply callback.
        /// </summary>
        private AutoResetEvent _getParentInfoSync = new AutoResetEvent(false);
        #endregion

        internal ExternalApplication(string uuid, Runtime runtime)
        {
            Uuid = uuid;
            Runtime = runtime;
            // Registered with a null name, matching the null that IGalnodexEntity.Name returns for
            // this type.
            this._externalAppEvents = this.Runtime.GetEventMapper(this, ExternalApplicationEventTopic, this.Uuid, null);

            GenericUuidOnlyPayload<string> payload = new GenericUuidOnlyPayload<string>(this.Uuid);

            this._noParamPayload = JObject.FromObject(payload);
            this._eventListenerPayload = JObject.FromObject(payload);
            this._eventListenerPayload.Add("topic", SystemEventTopic);

            // These subscriptions go through the event properties, so each is routed through the
            // event mapper like a client handler.
            this.Started += ExternalApplication_Started;
            this.Connected += ExternalApplication_Connected;
            this.Disconnected += ExternalApplication_Disconnected;
        }

        internal DesktopConnectionInternal DesktopConnectionInternal
        {
            get { return this.Runtime.DesktopConnectionInternal; }
        }

        /// <summary>
        /// Returns a boolean that is set to true if the application is currently connected to the runtime.
        /// </summary>
        public bool? IsConnected
        {
            get { return _isConnected; }
        }

        public IGalnodexEntity Parent { get; private set; }

        public Runtime Runtime { get; private set; }

        public string Uuid { get; private set; }

        string IGalnodexEntity.Name
        {
            get { return null; }
        }

        /// <summary>
        /// Add a handler to the external-applications connected event.
        /// </summary>
        public event EventHandler<ExternalApplicationEventArgs> Connected
        {
            // Each event's add and remove go to the mapper under that event's enum key.
            add { this._externalAppEvents.Add(ExternalApplicationEventType.Connected, value); }
            remove { this._externalAppEvents.Remove(ExternalApplicationEventType.Connected, value); }
        }
        /// <summary>
        /// Add a handler to the external-applications disconnected event.
        /// </summary>
        public event EventHandler<ExternalApplicationEventArgs> Disconnected
        {
            add { this._externalAppEvents.Add(ExternalApplicationEventType.Disconnected, value); }
            remove { this._externalAppEvents.Remove(ExternalApplicationEventType.Disconnected, value); }
        }

        /// <summary>
        /// Add a handler to the external-applications started event.
        /// </summary>
        public event EventHandler<ExternalApplicationEventArgs> Started
        {
            add { this._externalAppEvents.Add(ExternalApplicationEventType.Started, value); }
            remove { this._externalAppEvents.Remove(ExternalApplicationEventType.Started, value); }
        }

        /// <summary>
        /// Add a handler to the external-applications exited event.
        /// </summary>
        public event EventHandler<ExternalApplicationEventArgs> Exited
        {
            add { this._externalAppEvents.Add(ExternalApplicationEventType.Exited, value); }
            remove { this._externalAppEvents.Remove(ExternalApplicationEventType.Exited, value); }
        }

        private void ExternalApplication_Connected(object sender, ExternalApplicationEventArgs e)
        {
            this._isConnected = true;
        }

        private void ExternalApplication_Disconnected(object sender, ExternalApplicationEventArgs e)
        {
            this._isConnected = false;
        }

        private void ExternalApplication_Started(object sender, ExternalApplicationEventArgs e)
        {
            // Blocks this Started handler until parent info arrives or the timeout throws.
            this.GetInfoSync();
        }

        internal void GetInfoSync()
        {
            // Clears any signal left from an earlier call so the wait below covers only this
            // request.
            _getParentInfoSync.Reset();

            this.DesktopConnectionInternal.sendAction("get-external-application-info", this._noParamPayload, populateParentInfo, getParentInfoNak, this);

            // Throws if neither callback fires within AsyncTimeout; a nak counts as a reply and
            // leaves Parent unchanged.
            if (!_getParentInfoSync.WaitOne(AsyncTimeout))
            {
                throw (new Exception("timeout while waiting for async response"));
            };
        }

        private void populateParentInfo(Ack ack)
        {
            var ackPayload = ack.getData().ToObject<GetExternalApplicationInfoMessagePayload>();

            // Parent stays as it was when the reply names no parent.
            if (ackPayload.Parent != null)
                this.Parent = this.Runtime.GetEntity(ackPayload.Parent.Uuid, ackPayload.Parent.Name);

            // Signalled after Parent is assigned so the waiting GetInfoSync sees the new value.
            _getParentInfoSync.Set();
        }

        private void getParentInfoNak(Ack nak)
        {
            _getParentInfoSync.Set();
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this._externalAppEvents.Dispose();
                    _getParentInfoSync.Dispose();

                   // The entity is released from the runtime only on an explicit Dispose.
                   this.Runtime.ReleaseEntity(this);
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
