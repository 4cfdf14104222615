/*
 * Parses a desktop icon click's mouse position and tick count; GetSource returns null, so Source
 * stays unset.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenroRio
{
    class DesktopIconClickedEventArgs : ZenroRioEventArgs
    {
        [JsonProperty("mouse")]
        public MousePosition Mouse { get; set; }

        [JsonProperty("tickCount")]
        public int TickCount { get; set; }

        protected override IGalnodexEntity GetSource()
        {
            return null;
        }
    }
}
