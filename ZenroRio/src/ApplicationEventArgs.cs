/*
 * Carries an application event's type from runtime JSON and, after deserialization, resolves its
 * Application through the runtime identified by RuntimeID.
 */
using Newtonsoft.Json;

namespace ZenroRio
{
    public class ApplicationEventArgs : ZenroRioEventArgs
    {
        [JsonProperty(PropertyName = "type")]
        public ApplicationEventType EventType { get; set; }

        public Application Application { get { return Source as Application; } }

        protected override IGalnodexEntity GetSource()
        {
            return Runtime.GetRuntimeInstance(RuntimeID).GetApplication(Uuid);
        }
    }
}
