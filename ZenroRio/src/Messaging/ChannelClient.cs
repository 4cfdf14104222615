using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ZenroRio.Messaging
{
    /// <summary>
    /// One end of a connection to a named channel: the client dispatches to the provider, whose
    /// endpoint is RemoteEndpoint once connected (on the provider's side, RemoteEndpoint is the
    /// client's).
    /// </summary>
    public class ChannelClient
    {
        private readonly DesktopConnectionInternal _connection;

        internal ChannelClient(DesktopConnectionInternal connection, string channelName)
        {
            _connection = connection;
            ChannelName = channelName;
        }

        public string ChannelName { get; }

        public ChannelEndpoint RemoteEndpoint { get; internal set; }

        public async Task ConnectAsync()
        {
            var reply = await _connection.SendActionAsync<JObject>("connect-to-channel", new JObject { ["channelName"] = ChannelName, ["payload"] = new JObject() }, this).ConfigureAwait(false);
            RemoteEndpoint = reply["providerIdentity"].ToObject<ChannelEndpoint>();
        }

        public Task DispatchAsync(string action, object payload = null)
        {
            return DispatchAsync<Task>(action, payload);
        }

        /// <summary>
        /// Fails with RuntimeApiException when the provider has no such topic or its handler throws.
        /// </summary>
        public Task<T> DispatchAsync<T>(string action, object payload = null)
        {
            var message = new JObject
            {
                ["channelName"] = ChannelName,
                ["topic"] = action,
                ["payload"] = payload == null ? null : JToken.FromObject(payload)
            };
            return _connection.SendActionAsync<T>("send-channel-message", message, this);
        }
    }
}
