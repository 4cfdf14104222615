using Newtonsoft.Json.Linq;

namespace ZenroRio
{
    /// <summary>
    /// The runtime's reply to an action: the reply's "payload" object, which holds "success" and
    /// "data" (or "reason" on a refusal).
    /// </summary>
    public class Ack
    {
        private readonly JObject _payload;

        internal Ack(JObject payload)
        {
            _payload = payload;
        }

        public JObject getJsonObject()
        {
            return _payload;
        }

        public JToken getData()
        {
            return _payload["data"];
        }
    }

    public delegate void AckCallback(Ack ack);
}
