using Newtonsoft.Json;
using System;

namespace ZenroRio
{
    /// <summary>
    /// EventArgs class for the alert-requested event.
    /// </summary>
    public class WindowAlertRequestedEventArgs : WindowEventArgs
    {
        /// <summary>
        /// The text to display in the alert.
        /// </summary>
        [JsonProperty(PropertyName = "message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

        /// <summary>
        /// The URL where the alert was triggered.
        /// </summary>
        [JsonProperty(PropertyName = "url", NullValueHandling = NullValueHandling.Ignore)]
        public string SourceUrl { get; set; }
    }
}
