using System;
using Newtonsoft.Json.Linq;

namespace ZenroRio.Messaging
{
    public class ChannelConnectedEventArgs : EventArgs
    {
        internal ChannelConnectedEventArgs(JObject payload, ChannelClient client)
        {
            Payload = payload;
            Client = client;
        }

        /// <summary>
        /// The payload the client connected with.
        /// </summary>
        public JObject Payload { get; }

        public ChannelClient Client { get; }
    }
}
