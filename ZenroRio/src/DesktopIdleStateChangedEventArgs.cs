using Newtonsoft.Json;
using System;

namespace ZenroRio
{
    /// <summary>
    /// EventArgs to provided extra information in the DesktopIdleStateChanged event
    /// </summary>
    public class DesktopIdleStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Amount of time the user has been idle
        /// </summary>
        [JsonProperty("elapsedTime")]
        public int ElapsedTime { get; set; }
    }
}
