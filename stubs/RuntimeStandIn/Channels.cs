using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace RuntimeStandIn
{
    /// <summary>Channels by name: a provider (a connection, or the stand-in itself) and the clients that dispatch to it.</summary>
    static class Channels
    {
        /// <summary>A channel's provider: a connection, or a dispatch function inside the stand-in.</summary>
        internal record Provider(Identity Identity, Connection Connection, Func<string, JToken, Identity, Task<JToken>> Dispatch);

        static readonly Dictionary<string, Provider> channels = new();

        internal static void Register()
        {
            Host.On("create-channel", (connection, payload) =>
            {
                var channelName = (string)payload["channelName"];
                if (string.IsNullOrEmpty(channelName))
                    throw new StandInException("create-channel needs a channelName");
                Open(channelName, new Provider(IdentityOf(connection), connection, null));
                return Task.FromResult<JToken>(new JObject { ["channelName"] = channelName });
            });
            Host.On("connect-to-channel", async (connection, payload) =>
            {
                var channelName = (string)payload["channelName"];
                var provider = Find(channelName);
                if (provider.Connection != null)
                {
                    var reply = await provider.Connection.Request("process-channel-connection", new JObject
                    {
                        ["channelName"] = channelName,
                        ["clientIdentity"] = ToJson(IdentityOf(connection)),
                        ["payload"] = payload["payload"]?.DeepClone() ?? new JObject()
                    });
                    Check(reply);
                }
                return new JObject { ["channelName"] = channelName, ["providerIdentity"] = ToJson(provider.Identity) };
            });
            Host.On("send-channel-message", async (connection, payload) =>
            {
                var channelName = (string)payload["channelName"];
                var topic = (string)payload["topic"];
                var provider = Find(channelName);
                if (provider.Connection == null)
                    return await provider.Dispatch(topic, payload["payload"], IdentityOf(connection));
                var reply = await provider.Connection.Request("process-channel-message", new JObject
                {
                    ["channelName"] = channelName,
                    ["topic"] = topic,
                    ["payload"] = payload["payload"]?.DeepClone(),
                    ["senderIdentity"] = ToJson(IdentityOf(connection))
                });
                Check(reply);
                return reply["data"];
            });
            // Closing the provider's connection closes its channels.
            Host.ConnectionClosed += connection =>
            {
                lock (channels)
                {
                    foreach (var name in channels.Where(c => c.Value.Connection == connection).Select(c => c.Key).ToList())
                        channels.Remove(name);
                }
            };
        }

        internal static void Open(string channelName, Provider provider)
        {
            lock (channels)
            {
                if (channels.ContainsKey(channelName))
                    throw new StandInException($"Channel {channelName} already has a provider");
                channels[channelName] = provider;
            }
        }

        internal static void Close(string channelName)
        {
            lock (channels) channels.Remove(channelName);
        }

        static Provider Find(string channelName)
        {
            lock (channels)
            {
                return channelName != null && channels.TryGetValue(channelName, out var provider)
                    ? provider
                    : throw new StandInException($"No channel named {channelName}");
            }
        }

        /// <summary>A connection's identity: its uuid, which also names it.</summary>
        static Identity IdentityOf(Connection connection)
        {
            return new Identity(connection.Uuid, connection.Uuid);
        }

        static JObject ToJson(Identity identity)
        {
            return new JObject { ["uuid"] = identity.Uuid, ["name"] = identity.Name };
        }

        /// <summary>Passes on the provider's refusal.</summary>
        static void Check(JObject reply)
        {
            if (!((bool?)reply["success"] ?? false))
                throw new StandInException((string)reply["reason"] ?? "Refused by the provider");
        }
    }
}
