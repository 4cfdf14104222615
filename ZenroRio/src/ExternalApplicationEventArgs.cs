/*
 * Parses an external-application event's type and, once deserialized, resolves its
 * ExternalApplication from the runtime instance by uuid alone.
 */
using Newtonsoft.Json;

namespace ZenroRio
{
    public class ExternalApplicationEventArgs : ZenroRioEventArgs
    {
        [JsonProperty(PropertyName = "type")]
        public ExternalApplicationEventType EventType { get; set; }

        public ExternalApplication ExternalApplication { get { return this.Source as ExternalApplication; } }

        protected override IGalnodexEntity GetSource()
        {
            return Runtime.GetRuntimeInstance(RuntimeID).GetExternalApplication(Uuid);
        }
    }
}
