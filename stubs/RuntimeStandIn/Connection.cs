using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RuntimeStandIn
{
    /// <summary>A subscription to desktop events: topic and type equal, uuid equal unless null, name equal unless null or empty.</summary>
    record Subscription(string Topic, string Type, string Uuid, string Name)
    {
        public static Subscription From(JObject payload)
        {
            return new Subscription((string)payload["topic"], (string)payload["type"], (string)payload["uuid"], (string)payload["name"]);
        }

        public bool Matches(JObject e)
        {
            return Topic == (string)e["topic"] && Type == (string)e["type"]
                && (Uuid == null || Uuid == (string)e["uuid"])
                && (string.IsNullOrEmpty(Name) || Name == (string)e["name"]);
        }
    }

    /// <summary>One WebSocket connection of the library.</summary>
    class Connection
    {
        static readonly List<Connection> open = new();
        static int count;

        readonly WebSocket socket;
        readonly System.Threading.Channels.Channel<string> outgoing = System.Threading.Channels.Channel.CreateUnbounded<string>();
        readonly ConcurrentDictionary<int, TaskCompletionSource<JObject>> pending = new();
        readonly List<Subscription> subscriptions = new();
        int nextMessageId;

        public string Uuid { get; private set; }

        internal Connection(WebSocket socket)
        {
            this.socket = socket;
        }

        /// <summary>The number of WebSocket connections open now.</summary>
        internal static int Count => Volatile.Read(ref count);

        /// <summary>The authorized connections.</summary>
        internal static Connection[] All()
        {
            lock (open) return open.ToArray();
        }

        internal static Connection Find(string uuid)
        {
            lock (open) return open.FirstOrDefault(c => c.Uuid == uuid);
        }

        /// <summary>Takes <paramref name="uuid"/> for this connection; refused when empty or already connected.</summary>
        internal void Authorize(string uuid)
        {
            if (string.IsNullOrEmpty(uuid))
                throw new StandInException("request-authorization needs a uuid");
            lock (open)
            {
                if (Uuid != null)
                    throw new StandInException($"This connection is already authorized as {Uuid}");
                if (open.Any(c => c.Uuid == uuid))
                    throw new StandInException($"{uuid} is already connected");
                Uuid = uuid;
                open.Add(this);
            }
        }

        internal Subscription Subscribe(JObject payload)
        {
            var subscription = Subscription.From(payload);
            lock (subscriptions) subscriptions.Add(subscription);
            return subscription;
        }

        internal void Unsubscribe(JObject payload)
        {
            var subscription = Subscription.From(payload);
            lock (subscriptions)
            {
                if (!subscriptions.Remove(subscription))
                    throw new StandInException($"No subscription to {subscription.Topic}/{subscription.Type} for {subscription.Uuid}");
            }
        }

        internal bool IsSubscribed(JObject e)
        {
            lock (subscriptions) return subscriptions.Any(s => s.Matches(e));
        }

        internal void SendEvent(JObject payload)
        {
            Send(new JObject { ["action"] = "process-desktop-event", ["payload"] = payload.DeepClone() });
        }

        /// <summary>Sends a request to the library and gives the reply's payload (success, data or reason).</summary>
        internal Task<JObject> Request(string action, JObject payload)
        {
            var id = Interlocked.Increment(ref nextMessageId);
            var reply = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
            pending[id] = reply;
            if (!Send(new JObject { ["action"] = action, ["messageId"] = id, ["payload"] = payload }) && pending.TryRemove(id, out _))
                reply.TrySetResult(new JObject { ["success"] = false, ["reason"] = $"The connection of {Uuid} closed" });
            return reply.Task;
        }

        bool Send(JObject message)
        {
            return outgoing.Writer.TryWrite(message.ToString(Formatting.None));
        }

        /// <summary>Serves the connection until it closes.</summary>
        internal async Task Run()
        {
            Interlocked.Increment(ref count);
            var writer = Write();
            try
            {
                var buffer = new byte[8192];
                var text = new MemoryStream();
                while (true)
                {
                    var result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                        break;
                    text.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                        continue;
                    var json = Encoding.UTF8.GetString(text.GetBuffer(), 0, (int)text.Length);
                    text.SetLength(0);
                    Receive(JObject.Parse(json));
                }
            }
            catch (Exception e) when (e is WebSocketException || e is IOException || e is OperationCanceledException)
            {
            }
            finally
            {
                outgoing.Writer.TryComplete();
                await writer;
                Closed();
            }
        }

        async Task Write()
        {
            try
            {
                await foreach (var text in outgoing.Reader.ReadAllAsync())
                    await socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);
                if (socket.State == WebSocketState.CloseReceived)
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
            }
            catch (Exception e) when (e is WebSocketException || e is IOException || e is ObjectDisposedException)
            {
            }
        }

        void Receive(JObject message)
        {
            var action = (string)message["action"];
            if (action == "ack")
            {
                if (pending.TryRemove((int)message["correlationId"], out var reply))
                    reply.TrySetResult(message["payload"] as JObject ?? new JObject());
                return;
            }
            var dispatch = new Func<Task>(() => Dispatch(action, (int?)message["messageId"] ?? 0, message["payload"] as JObject ?? new JObject()));
            // Subscriptions take effect in the order they were sent, before any later request. Other
            // handlers may wait for replies that this same loop receives: never run them here.
            if (action.EndsWith("subscribe-to-desktop-event"))
                dispatch().Wait();
            else
                _ = Task.Run(dispatch);
        }

        async Task Dispatch(string action, int messageId, JObject payload)
        {
            JObject reply;
            try
            {
                if (Uuid == null && action != "request-authorization")
                    throw new StandInException($"Not authorized: {action} before request-authorization");
                var handler = Host.Handler(action) ?? throw new StandInException($"Unknown action {action}");
                var data = await handler(this, payload);
                reply = new JObject { ["success"] = true, ["data"] = data ?? JValue.CreateNull() };
            }
            catch (Exception e)
            {
                if (!(e is StandInException))
                    Console.Error.WriteLine($"RuntimeStandIn: {action}: {e}");
                reply = new JObject { ["success"] = false, ["reason"] = e.Message };
            }
            Send(new JObject { ["action"] = "ack", ["correlationId"] = messageId, ["payload"] = reply });
            if ((bool)reply["success"])
                Core.AfterAck(this, action, payload);
        }

        void Closed()
        {
            bool authorized;
            lock (open) authorized = open.Remove(this);
            foreach (var reply in pending.Values)
                reply.TrySetResult(new JObject { ["success"] = false, ["reason"] = $"The connection of {Uuid} closed" });
            pending.Clear();
            if (authorized)
                Host.RaiseConnectionClosed(this);
            Interlocked.Decrement(ref count);
        }
    }
}
