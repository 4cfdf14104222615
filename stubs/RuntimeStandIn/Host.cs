using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace RuntimeStandIn
{
    /// <summary>Thrown in a handler: the request is refused (nak) with this reason.</summary>
    class StandInException : Exception
    {
        public StandInException(string reason) : base(reason) { }
    }

    record Identity(string Uuid, string Name);

    /// <summary>
    /// The API the stand-in's parts build on: action handlers, events to subscribers,
    /// channels and the connections' end.
    /// </summary>
    static class Host
    {
        static readonly ConcurrentDictionary<string, Func<Connection, JObject, Task<JToken>>> handlers = new();
        static readonly List<JObject> sticky = new();

        /// <summary>Handles <paramref name="action"/>: the ack's data is the result (null ok).</summary>
        public static void On(string action, Func<Connection, JObject, Task<JToken>> handler)
        {
            handlers[action] = handler;
        }

        /// <summary>Sends the event (topic, type, uuid, name and its fields) to each connection subscribed to it.</summary>
        public static void Event(JObject payload)
        {
            Deliver(payload);
        }

        /// <summary>As Event; if no subscription matches now, the event is kept and sent on the first matching subscribe.</summary>
        public static void StickyEvent(JObject payload)
        {
            lock (sticky)
            {
                if (!Deliver(payload))
                    sticky.Add(payload);
            }
        }

        /// <summary>Opens a channel provided inside the stand-in; refused when the name already has a provider.</summary>
        public static void ProvideChannel(string channelName, Identity provider, Func<string, JToken, Identity, Task<JToken>> dispatch)
        {
            Channels.Open(channelName, new Channels.Provider(provider, null, dispatch));
        }

        public static void CloseChannel(string channelName)
        {
            Channels.Close(channelName);
        }

        /// <summary>Raised when an authorized connection has closed.</summary>
        public static event Action<Connection> ConnectionClosed;

        // ---- used by the stand-in's core ----

        internal static Func<Connection, JObject, Task<JToken>> Handler(string action)
        {
            return handlers.TryGetValue(action, out var handler) ? handler : null;
        }

        internal static void RaiseConnectionClosed(Connection connection)
        {
            ConnectionClosed?.Invoke(connection);
        }

        static bool Deliver(JObject payload)
        {
            var sent = false;
            foreach (var connection in Connection.All())
            {
                if (connection.IsSubscribed(payload))
                {
                    connection.SendEvent(payload);
                    sent = true;
                }
            }
            return sent;
        }

        /// <summary>Sends to a new subscription the kept events it matches.</summary>
        internal static void DeliverSticky(Connection connection, Subscription subscription)
        {
            List<JObject> due;
            lock (sticky)
            {
                due = sticky.Where(subscription.Matches).ToList();
                sticky.RemoveAll(due.Contains);
            }
            foreach (var payload in due)
                connection.SendEvent(payload);
        }
    }
}
