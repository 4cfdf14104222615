using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ZenroRio.Messaging
{
    /// <summary>
    /// Creates channel providers and clients, and hands the runtime's requests for this
    /// connection's providers to them.
    /// </summary>
    public class Channel
    {
        private readonly DesktopConnectionInternal _connection;
        private readonly Dictionary<string, ChannelProvider> _providers = new Dictionary<string, ChannelProvider>();

        internal Channel(DesktopConnectionInternal connection)
        {
            _connection = connection;
            connection.SetRequestHandler("process-channel-connection", request => GetProvider(request).Connect(request));
            connection.SetRequestHandler("process-channel-message", request => GetProvider(request).Dispatch((string)request["topic"], request["payload"]));
        }

        public ChannelProvider CreateProvider(string channelName)
        {
            return new ChannelProvider(_connection, channelName, this);
        }

        public ChannelClient CreateClient(string channelName)
        {
            return new ChannelClient(_connection, channelName);
        }

        internal void Register(string channelName, ChannelProvider provider)
        {
            lock (_providers)
            {
                _providers[channelName] = provider;
            }
        }

        private ChannelProvider GetProvider(JObject request)
        {
            string channelName = (string)request["channelName"];
            lock (_providers)
            {
                if (!_providers.TryGetValue(channelName, out var provider))
                {
                    throw new InvalidOperationException("No channel named " + channelName);
                }
                return provider;
            }
        }
    }
}
