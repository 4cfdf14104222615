/*
 * Parses a session change from runtime JSON: its reason as a SessionReasonType, plus topic and
 * type strings.
 */
using System;
using ZenroRio;
using Newtonsoft.Json;

namespace ZenroRio
{
    public class SessionChangedEventArgs : EventArgs
    {
        [JsonProperty("reason")]
        public SessionReasonType Reason { get; set; }

        [JsonProperty("topic")]
        public string Topic { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
