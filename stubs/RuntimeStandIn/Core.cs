using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace RuntimeStandIn
{
    /// <summary>Authorization, event subscriptions and external applications (the other connections).</summary>
    static class Core
    {
        const string ExternalApplication = "external-application";

        internal static void Register()
        {
            Host.On("request-authorization", (connection, payload) =>
            {
                connection.Authorize((string)payload["uuid"]);
                return Task.FromResult<JToken>(new JObject { ["uuid"] = connection.Uuid });
            });
            Host.On("subscribe-to-desktop-event", (connection, payload) =>
            {
                connection.Subscribe(payload);
                return Task.FromResult<JToken>(null);
            });
            Host.On("unsubscribe-to-desktop-event", (connection, payload) =>
            {
                connection.Unsubscribe(payload);
                return Task.FromResult<JToken>(null);
            });
            Host.On("get-external-application-info", (connection, payload) =>
            {
                var uuid = (string)payload["uuid"];
                if (Connection.Find(uuid) == null)
                    throw new StandInException($"No external application {uuid}");
                // The stand-in launches no program itself, so no connection has a parent.
                return Task.FromResult<JToken>(new JObject { ["parent"] = null });
            });
            Host.ConnectionClosed += connection =>
            {
                ExternalApplicationEvent(connection, "disconnected");
                ExternalApplicationEvent(connection, "exited");
            };
        }

        /// <summary>Work done once the ack of <paramref name="action"/> is on its way.</summary>
        internal static void AfterAck(Connection connection, string action, JObject payload)
        {
            if (action == "request-authorization")
            {
                ExternalApplicationEvent(connection, "started");
                ExternalApplicationEvent(connection, "connected");
            }
            else if (action == "subscribe-to-desktop-event")
            {
                Host.DeliverSticky(connection, Subscription.From(payload));
            }
        }

        static void ExternalApplicationEvent(Connection connection, string type)
        {
            Host.Event(new JObject { ["topic"] = ExternalApplication, ["type"] = type, ["uuid"] = connection.Uuid, ["name"] = null });
        }
    }
}
