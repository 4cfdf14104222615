using System;

namespace ZenroRio
{
    /// <summary>
    /// The runtime's system object (Runtime.System). Its events are routed through an EventMapper
    /// keyed by the "system" topic.
    /// </summary>
    public class DesktopSystem
    {
        private readonly EventMapper systemEvents;

        internal DesktopSystem(Runtime runtime)
        {
            systemEvents = runtime.GetEventMapper(this, "system", null, null);
        }

        internal event EventHandler<DesktopMonitorInfoChangedEventArgs> MonitorInfoChanged
        {
            add { systemEvents.Add(SystemEventType.MonitorInfoChanged, value); }
            remove { systemEvents.Remove(SystemEventType.MonitorInfoChanged, value); }
        }
    }
}
