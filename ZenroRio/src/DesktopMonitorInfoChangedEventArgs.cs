/*
 * Parses a monitor-info change from runtime JSON: the primary, virtual and non-primary monitors,
 * the taskbar, and the reason, topic and type strings. It derives straight from EventArgs rather
 * than ZenroRioEventArgs, so no source entity is resolved.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenroRio
{
    class DesktopMonitorInfoChangedEventArgs : EventArgs
    {
        [JsonProperty("nonPrimaryMonitors")]
        public IEnumerable<DisplayMonitor> NonPrimaryMonitors { get; set; }

        [JsonProperty("primaryMonitor")]
        public DisplayMonitor PrimaryMonitor { get; set; }

        [JsonProperty("reason")]
        public string Reason { get; set; }

        [JsonProperty("taskbar")]
        public Taskbar Taskbar { get; set; }

        [JsonProperty("topic")]
        public string Topic { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("virtualMonitor")]
        public DisplayMonitor VirtualMonitor { get; set; }
    }
}
