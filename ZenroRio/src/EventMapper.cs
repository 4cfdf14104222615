/*
 * Keeps one MappedEvent per event name for a single entity and routes handler subscriptions to it,
 * so callers can expose .NET events whose add and remove go through the runtime messaging. Event
 * keys come either as strings or as enum values whose EnumMemberAttribute supplies the wire name.
 * The runtime, sender, topic, uuid and name given at construction are exposed for the MappedEvent
 * instances it creates. Disposing disposes each mapped event once and empties the map.
 */
using ZenroRio;
using System;
using System.Collections.Generic;

namespace ZenroRio
{
    /// <summary>
    /// Map IGalnodexEntity events to ZenroRio runtime messaging.
    /// </summary>
    class EventMapper : IDisposable
    {
        /// <summary>
        /// Maps event name to its MappedEvent, stored as IDisposable so entries with differing
        /// TEventArgs types can share one dictionary.
        /// </summary>
        private Dictionary<string, IDisposable> events = new Dictionary<string, IDisposable>();

        /// <summary>
        /// Constructor - not for public use.
        /// </summary>        
        public EventMapper(Runtime runtime, object sender, string eventTopic, string uuid, string name)
        {
            this.Runtime = runtime; Sender = sender; EventTopic = eventTopic;
            Uuid = uuid;
            Name = name;
        }

        public Runtime Runtime { get; protected set; }

        public object Sender { get; protected set; }

        public string EventTopic { get; protected set; }

        public string Uuid { get; protected set; }

        public string Name { get; protected set; }

        public void Add<TEventArgs>(Enum eventKey, EventHandler<TEventArgs> value) where TEventArgs : EventArgs
        {
            var eventName = GetEventName(eventKey);
            this.GetMappedEvent<TEventArgs>(eventName).Value += value;
        }

        public void Add<TEventArgs>(string eventKey, EventHandler<TEventArgs> value) where TEventArgs : EventArgs
        {
            this.GetMappedEvent<TEventArgs>(eventKey).Value += value;
        }

        public void Remove<TEventArgs>(Enum eventKey, EventHandler<TEventArgs> value) where TEventArgs : EventArgs
        {
            var eventName = GetEventName(eventKey);
            this.GetMappedEvent<TEventArgs>(eventName).Value -= value;
        }
        public void Remove<TEventArgs>(string eventKey, EventHandler<TEventArgs> value) where TEventArgs : EventArgs
        {
            this.GetMappedEvent<TEventArgs>(eventKey).Value -= value;
        }

        /// <summary>
        /// Creates and stores the MappedEvent the first time a key is used; a key must keep the
        /// same TEventArgs, since the as cast returns null for a MappedEvent of another type.
        /// </summary>
        private MappedEvent<TEventArgs> GetMappedEvent<TEventArgs>(string eventKey) where TEventArgs : EventArgs
        {
            IDisposable mappedEvent;

            if (!this.events.TryGetValue(eventKey, out mappedEvent))
            {
                mappedEvent = new MappedEvent<TEventArgs>(this, eventKey);
                this.events[eventKey] = mappedEvent;
            }
            return mappedEvent as MappedEvent<TEventArgs>;
        }

        /// <summary>
        /// Returns the EnumMemberAttribute Value of the enum member, so a member marked with
        /// EnumMember Value "connected" maps to "connected"; throws InvalidOperationException if
        /// the member lacks the attribute.
        /// </summary>
        private static string GetEventName(Enum eventType)
        {
            var memInfo = eventType.GetType().GetMember(eventType.ToString())[0];
            var attributes = memInfo.GetCustomAttributes(typeof(System.Runtime.Serialization.EnumMemberAttribute), true);

            if (attributes.Length <= 0)
                throw new InvalidOperationException("Enum value does not have corresponding EnumMemberAttribute declared.");

            return (attributes[0] as System.Runtime.Serialization.EnumMemberAttribute).Value;
        }

        #region IDisposable Support
        bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (var e in this.events.Values)
                    {
                        e.Dispose();
                    }
                }

                // The map is cleared even when called with disposing false, so later Add calls
                // after disposal would not reach the old entries.
                this.events.Clear();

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
