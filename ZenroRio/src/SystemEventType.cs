using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ZenroRio
{
    /// <summary>
    /// System event type
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SystemEventType
    {
        /// <summary>
        /// Desktop icon clicked
        /// </summary>
        [EnumMember(Value = "desktop-icon-clicked")]
        DesktopIconClicked = 0,
        /// <summary>
        /// Idle state changed
        /// </summary>
        [EnumMember(Value = "idle-state-changed")]
        IdleStateChanged = 1,
        /// <summary>
        /// Monitor info changed
        /// </summary>
        [EnumMember(Value = "monitor-info-changed")]
        MonitorInfoChanged = 2,
        /// <summary>
        /// Window session changed
        /// </summary>
        [EnumMember(Value = "session-changed")]
        SessionChanged = 3
    }
}
