/*
 * Parses a group change from runtime JSON: the window's group membership, the source and target
 * windows by app uuid and name, and each one's group as a list of window identities. Its source
 * entity is looked up by uuid and name in the runtime that sent the event.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZenroRio
{
    internal class GroupChangedEventArgs : ZenroRioEventArgs
    {
        [JsonProperty("memberOf")]
        public GroupMember MemberOf { get; set; }

        [JsonProperty("sourceGroup")]
        public IEnumerable<WindowIdentity> SourceGroup { get; set; }

        [JsonProperty("sourceWindowAppUuid")]
        public string SourceWindowAppUuid { get; set; }

        [JsonProperty("sourceWindowName")]
        public string SourceWindowName { get; set; }

        [JsonProperty("targetGroup")]
        public IEnumerable<WindowIdentity> TargetGroup { get; set; }

        [JsonProperty("targetWindowAppUuid")]
        public string TargetWindowAppUuid { get; set; }

        [JsonProperty("targetWindowName")]
        public string TargetWindowName { get; set; }

        protected override IGalnodexEntity GetSource()
        {
            return Runtime.GetRuntimeInstance(RuntimeID).GetEntity(Uuid, Name);
        }
    }
}
