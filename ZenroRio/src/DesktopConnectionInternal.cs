/*
 * Outgoing actions get an increasing message id and a pending pair of callbacks; the runtime's ack
 * carries that id back as correlationId. Event callbacks are counted per (topic, uuid, name, type)
 * key, so the runtime gets one subscribe per key. Requests from the runtime go to handlers
 * registered by action name and are answered with an ack of their own. ConnectAsync must run
 * before any send, because it creates the outgoing queue. Shared state is a lock-guarded
 * dictionary and concurrent dictionaries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ZenroRio.Api;
using ZenroRio.Logging;
using ZenroRio.Messaging;

namespace ZenroRio
{
    /// <summary>
    /// The WebSocket connection to the runtime. One receive loop reads the runtime's messages: it
    /// only routes them, so no callback, event handler or request handler ever runs on it (they may
    /// block waiting for a reply). Events are handled in order on one thread; acks and the
    /// runtime's requests each on the thread pool.
    /// </summary>
    internal class DesktopConnectionInternal
    {
        private static readonly Logger Logger = LogManager.GetCurrentLogger();

        /// <summary>
        /// Stamped into each event payload as "_runtimeID" before callbacks see it.
        /// </summary>
        private readonly string _runtimeId;
        /// <summary>
        /// Incremented atomically, so the first message gets id 1 and ids stay unique across
        /// threads.
        /// </summary>
        private int _lastMessageId;
        /// <summary>
        /// Created by each ConnectAsync and completed when the connection ends; adding after that
        /// throws InvalidOperationException.
        /// </summary>
        private BlockingCollection<string> _outgoing;
        /// <summary>
        /// Success and refusal callbacks by message id, removed when the matching ack arrives.
        /// </summary>
        private readonly ConcurrentDictionary<int, Tuple<AckCallback, AckCallback>> _pending = new ConcurrentDictionary<int, Tuple<AckCallback, AckCallback>>();
        /// <summary>
        /// Guarded by locking on itself, since Dictionary is not thread-safe and the event thread
        /// reads it while callers change it.
        /// </summary>
        private readonly Dictionary<Tuple<string, string, string, string>, List<Action<JObject>>> _eventCallbacks = new Dictionary<Tuple<string, string, string, string>, List<Action<JObject>>>();
        private readonly ConcurrentDictionary<string, Func<JObject, JToken>> _requestHandlers = new ConcurrentDictionary<string, Func<JObject, JToken>>();
        /// <summary>
        /// Created lazily, at most once per connection object.
        /// </summary>
        private InterApplicationBus _interApplicationBus;

        internal DesktopConnectionInternal(string runtimeId)
        {
            _runtimeId = runtimeId;
        }

        /// <summary>
        /// Raised when the socket closes after a connect.
        /// </summary>
        internal event EventHandler Disconnected;

        /// <summary>
        /// True only after the runtime accepted authorization, and false again once the receive
        /// loop ends.
        /// </summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// Opens the socket on the runtime's loopback port and asks the runtime to authorize
        /// <paramref name="uuid"/>; connected once it accepts. A refusal throws RuntimeApiException.
        /// </summary>
        internal async Task ConnectAsync(int port, string uuid)
        {
            var socket = new ClientWebSocket();
            await socket.ConnectAsync(new Uri("ws://127.0.0.1:" + port + "/"), CancellationToken.None).ConfigureAwait(false);
            _outgoing = new BlockingCollection<string>();
            // The send and event threads start before the receive loop, and all three before
            // authorization, because the authorization ack arrives through the receive loop.
            new Thread(SendLoop) { IsBackground = true, Name = "ZenroRio send" }.Start(Tuple.Create(socket, _outgoing));
            var events = new BlockingCollection<JObject>();
            new Thread(EventLoop) { IsBackground = true, Name = "ZenroRio events" }.Start(events);
            // The task is discarded; ReceiveLoop catches its own exceptions and does its own
            // cleanup.
            _ = Task.Run(() => ReceiveLoop(socket, events));

            // IsConnected is still false while this waits, so removing a last callback sends no
            // unsubscribe yet.
            await SendActionAsync<Task>("request-authorization", new GenericUuidOnlyPayload<string>(uuid), this).ConfigureAwait(false);
            IsConnected = true;
        }

        public void sendAction(string action, JObject payload, AckCallback ack = null, AckCallback nak = null, object sender = null)
        {
            // Consecutive calls yield 1, 2, 3 and so on.
            int messageId = Interlocked.Increment(ref _lastMessageId);
            // Registered before the message is queued, so even a very fast ack finds its
            // callbacks.
            _pending[messageId] = Tuple.Create(ack, nak);
            var message = new JObject { ["action"] = action, ["messageId"] = messageId, ["payload"] = payload };
            // Compact JSON; the send thread sends each string as one text frame.
            _outgoing.Add(message.ToString(Newtonsoft.Json.Formatting.None));
        }

        public Task<T> SendActionAsync<T>(string action, object payload, object sender)
        {
            // Continuations run asynchronously, so awaiting code does not run inline inside
            // SetResult on the ack's thread-pool item.
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Anonymous objects such as new { uuid, force } become {"uuid":..., "force":...}.
            JObject json = payload as JObject ?? JObject.FromObject(payload);
            sendAction(action, json, ack =>
            {
                JToken data = ack.getData();
                // Task as T means only completion matters. Null or JSON-null data gives
                // default(T), for example null for a list.
                if (typeof(T) == typeof(Task) || data == null || data.Type == JTokenType.Null)
                {
                    tcs.SetResult(default(T));
                }
                else
                {
                    // A conversion failure faults the task rather than escaping on the thread
                    // pool.
                    try { tcs.SetResult(data.ToObject<T>()); }
                    catch (Exception e) { tcs.SetException(e); }
                }
            }, nak => tcs.SetException(new RuntimeApiException(nak)), sender);
            return tcs.Task;
        }

        /// <summary>
        /// The runtime is asked for an event once, when its first callback is added, and told to
        /// stop when the last one is removed.
        /// </summary>
        public void AddMappedEventCallback(string topic, string uuid, string name, string type, Action<JObject> callback)
        {
            // Tuples compare by value, so the same four strings always reach the same entry.
            var key = Tuple.Create(topic, uuid, name, type);
            bool first;
            lock (_eventCallbacks)
            {
                if (!_eventCallbacks.TryGetValue(key, out var callbacks))
                {
                    _eventCallbacks[key] = callbacks = new List<Action<JObject>>();
                }
                // MappedEvent subscribes again on each Connected: an equal callback is kept once.
                if (callbacks.Contains(callback))
                {
                    return;
                }
                callbacks.Add(callback);
                // True only when the list goes from empty to one callback; a second add for the
                // key sends nothing.
                first = callbacks.Count == 1;
            }
            if (first)
            {
                // Called after the lock is released. No callbacks are given, so a refusal is
                // dropped in Route.
                sendAction("subscribe-to-desktop-event", JObject.FromObject(new SubscribeDesktopEventPayload { Topic = topic, Type = type, Uuid = uuid, Name = name }));
            }
        }

        public void RemoveMappedEventCallback(string topic, string uuid, string name, string type, Action<JObject> callback)
        {
            var key = Tuple.Create(topic, uuid, name, type);
            bool last;
            lock (_eventCallbacks)
            {
                // An unknown key, or a callback not in the list by delegate equality, is ignored.
                if (!_eventCallbacks.TryGetValue(key, out var callbacks) || !callbacks.Remove(callback))
                {
                    return;
                }
                last = callbacks.Count == 0;
                if (last)
                {
                    // The empty entry is removed, so a later add counts as first and subscribes
                    // again.
                    _eventCallbacks.Remove(key);
                }
            }
            // Once disconnected, the runtime's subscriptions are already gone and the queue is
            // completed, so nothing is sent.
            if (last && IsConnected)
            {
                sendAction("unsubscribe-to-desktop-event", JObject.FromObject(new UnsubscribeDesktopEventPayload { Topic = topic, Type = type, Uuid = uuid, Name = name }));
            }
        }

        public InterApplicationBus getInterApplicationBus()
        {
            lock (_requestHandlers)
            {
                // The lock on _requestHandlers also guards this lazy creation.
                return _interApplicationBus ?? (_interApplicationBus = new InterApplicationBus(this));
            }
        }

        /// <summary>
        /// Handles the runtime's requests with this action: the handler's result is the ack's data,
        /// its exception a refusal with the exception's message.
        /// </summary>
        internal void SetRequestHandler(string action, Func<JObject, JToken> handler)
        {
            // A later call for the same action replaces the earlier handler.
            _requestHandlers[action] = handler;
        }

        /// <summary>
        /// A subscription's uuid, when null, and name, when null or empty, match any.
        /// </summary>
        private static bool Matches(Tuple<string, string, string, string> key, JObject payload)
        {
            // For example, key ("window", "app1", "", "closed") matches a payload with topic
            // "window", type "closed" and uuid "app1", whatever its name.
            return key.Item1 == (string)payload["topic"] && key.Item4 == (string)payload["type"]
                && (key.Item2 == null || key.Item2 == (string)payload["uuid"])
                && (string.IsNullOrEmpty(key.Item3) || key.Item3 == (string)payload["name"]);
        }

        private void SendLoop(object state)
        {
            var args = (Tuple<ClientWebSocket, BlockingCollection<string>>)state;
            // Blocks until a message arrives; the loop ends once the receive loop completes the
            // queue and it is drained.
            foreach (string text in args.Item2.GetConsumingEnumerable())
            {
                try
                {
                    // Wait keeps one send in flight at a time, as ClientWebSocket allows only one
                    // outstanding send.
                    args.Item1.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                }
                catch (Exception e)
                {
                    // The failed message is dropped and the loop goes on; its pending callbacks
                    // never run.
                    Logger.Info("Sending to the runtime failed: " + e.Message);
                }
            }
        }

        private void EventLoop(object state)
        {
            foreach (JObject payload in ((BlockingCollection<JObject>)state).GetConsumingEnumerable())
            {
                // Callbacks of every matching key share and see this same mutated object.
                payload["_runtimeID"] = _runtimeId;
                List<Action<JObject>> callbacks;
                lock (_eventCallbacks)
                {
                    // Matching callbacks are copied under the lock and run outside it, so a
                    // callback may add or remove subscriptions without deadlock.
                    callbacks = _eventCallbacks.Where(entry => Matches(entry.Key, payload)).SelectMany(entry => entry.Value).ToList();
                }
                foreach (var callback in callbacks)
                {
                    try
                    {
                        callback(payload);
                    }
                    catch (Exception e)
                    {
                        // Logged, so that one failing callback does not stop later callbacks or
                        // the loop.
                        Logger.Trace(e);
                    }
                }
            }
        }

        private async Task ReceiveLoop(ClientWebSocket socket, BlockingCollection<JObject> events)
        {
            // Larger messages are assembled over several reads; a 20000-byte message takes 8192 +
            // 8192 + 3616.
            var buffer = new byte[8192];
            try
            {
                while (true)
                {
                    var text = new MemoryStream();
                    WebSocketReceiveResult result;
                    do
                    {
                        result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);
                        text.Write(buffer, 0, result.Count);
                    } while (!result.EndOfMessage && result.MessageType != WebSocketMessageType.Close);

                    // A close frame ends the loop normally, without parsing.
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    // Text that is not a JSON object throws here, ending the loop like a socket
                    // error.
                    Route(JObject.Parse(Encoding.UTF8.GetString(text.ToArray())), events);
                }
            }
            catch (Exception e)
            {
                Logger.Info("The runtime connection ended: " + e.Message);
            }

            // Completing both queues lets the event and send threads finish what is queued and
            // exit.
            events.CompleteAdding();
            _outgoing.CompleteAdding();
            // Read before the reset, so Disconnected is raised only if authorization had
            // succeeded.
            bool wasConnected = IsConnected;
            IsConnected = false;
            // The runtime's subscriptions end with the connection; MappedEvent makes new ones on
            // the next Connected.
            lock (_eventCallbacks)
            {
                // A later ConnectAsync on this object starts with no callbacks, and each first add
                // subscribes anew.
                _eventCallbacks.Clear();
            }
            if (wasConnected)
            {
                ThreadPool.QueueUserWorkItem(o => Disconnected?.Invoke(this, EventArgs.Empty));
            }
        }

        private void Route(JObject message, BlockingCollection<JObject> events)
        {
            string action = (string)message["action"];
            var payload = message["payload"] as JObject;
            if (action == "ack")
            {
                // TryRemove means each ack runs at most one callback; an unknown correlationId is
                // ignored.
                if (_pending.TryRemove((int)message["correlationId"], out var callbacks))
                {
                    // "success" true picks the first (ack) callback, and false picks the refusal
                    // callback.
                    AckCallback callback = (bool)payload["success"] ? callbacks.Item1 : callbacks.Item2;
                    if (callback != null)
                    {
                        ThreadPool.QueueUserWorkItem(o => callback(new Ack(payload)));
                    }
                }
            }
            else if (action == "process-desktop-event")
            {
                // Queued for the single event thread, which keeps events in arrival order.
                events.Add(payload);
            }
            else
            {
                // Any other action is a request from the runtime; its messageId is returned as
                // correlationId in the reply.
                int messageId = (int)message["messageId"];
                ThreadPool.QueueUserWorkItem(o => AnswerRequest(action, messageId, payload));
            }
        }

        private void AnswerRequest(string action, int messageId, JObject payload)
        {
            JObject reply;
            try
            {
                // An action with no registered handler is answered with a refusal whose reason is
                // "Unknown action " and the action.
                if (!_requestHandlers.TryGetValue(action, out var handler))
                {
                    throw new InvalidOperationException("Unknown action " + action);
                }
                reply = new JObject { ["success"] = true, ["data"] = handler(payload) };
            }
            catch (Exception e)
            {
                reply = new JObject { ["success"] = false, ["reason"] = e.Message };
            }
            // The reply goes through the same send queue as outgoing actions.
            var message = new JObject { ["action"] = "ack", ["correlationId"] = messageId, ["payload"] = reply };
            _outgoing.Add(message.ToString(Newtonsoft.Json.Formatting.None));
        }
    }
}
