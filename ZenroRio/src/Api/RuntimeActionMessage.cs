/*
 * Parses a runtime message's JSON into its RuntimeAction and a payload object. The payload's type
 * comes from the attribute on the enum field of that action.
 */
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace ZenroRio.Api
{
    /// <summary>
    /// A message {"action": ..., "payload": {...}}, its payload typed by the action's
    /// RuntimeActionPayload attribute.
    /// </summary>
    internal class RuntimeActionMessage
    {
        public RuntimeAction Action { get; private set; }

        public object Payload { get; private set; }

        public static RuntimeActionMessage Parse(string json)
        {
            JObject message = JObject.Parse(json);
            RuntimeAction action = message["action"].ToObject<RuntimeAction>();
            // The enum field is found by the action's name. Its attribute supplies the type given
            // to ToObject.
            var attribute = typeof(RuntimeAction).GetField(action.ToString()).GetCustomAttribute<RuntimeActionPayloadAttribute>();

            // When "payload" is absent, the null-conditional skips ToObject and Payload stays
            // null.
            return new RuntimeActionMessage
            {
                Action = action,
                Payload = message["payload"]?.ToObject(attribute.PayloadType)
            };
        }
    }
}
