using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ZenroRio.Messaging
{
    /// <summary>
    /// The providing end of a named channel: answers its clients' dispatches by topic.
    /// </summary>
    public class ChannelProvider
    {
        private readonly DesktopConnectionInternal _connection;
        private readonly string _channelName;
        private readonly Channel _channel;
        private readonly Dictionary<string, Func<JToken, object>> _topics = new Dictionary<string, Func<JToken, object>>();

        internal ChannelProvider(DesktopConnectionInternal connection, string channelName, Channel channel)
        {
            _connection = connection;
            _channelName = channelName;
            _channel = channel;
        }

        /// <summary>
        /// Raised for each client that connects; a handler that throws refuses the client with the
        /// exception's message.
        /// </summary>
        public event EventHandler<ChannelConnectedEventArgs> ClientConnected;

        public void RegisterTopic<T>(string topic, Func<T> handler)
        {
            SetTopic(topic, payload => handler());
        }

        public void RegisterTopic<T>(string topic, Action<T> handler)
        {
            SetTopic(topic, payload =>
            {
                handler(Argument<T>(payload));
                return null;
            });
        }

        public void RegisterTopic<TArg, TResult>(string topic, Func<TArg, TResult> handler)
        {
            SetTopic(topic, payload => handler(Argument<TArg>(payload)));
        }

        public Task OpenAsync()
        {
            _channel.Register(_channelName, this);
            return _connection.SendActionAsync<Task>("create-channel", new JObject { ["channelName"] = _channelName }, this);
        }

        internal JToken Connect(JObject request)
        {
            var client = new ChannelClient(_connection, _channelName) { RemoteEndpoint = request["clientIdentity"].ToObject<ChannelEndpoint>() };
            ClientConnected?.Invoke(this, new ChannelConnectedEventArgs(request["payload"] as JObject, client));
            return null;
        }

        internal JToken Dispatch(string topic, JToken payload)
        {
            Func<JToken, object> handler;
            lock (_topics)
            {
                if (!_topics.TryGetValue(topic, out handler))
                {
                    throw new InvalidOperationException("No topic " + topic);
                }
            }
            object result = handler(payload);
            return result == null ? null : JToken.FromObject(result);
        }

        private void SetTopic(string topic, Func<JToken, object> handler)
        {
            lock (_topics)
            {
                _topics[topic] = handler;
            }
        }

        private static T Argument<T>(JToken payload)
        {
            return payload == null ? default(T) : payload.ToObject<T>();
        }
    }
}
