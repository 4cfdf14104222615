using Newtonsoft.Json;
using System;

namespace ZenroRio
{
    /// <summary>
    /// EventArgs for the resource-load-failed window event.
    /// </summary>
    public class ResourceLoadFailedEventArgs : WindowEventArgs
    {
        /// <summary>
        /// The error code.
        /// </summary>
        [JsonProperty(PropertyName = "errorCode")]
        public ChromiumNetErrorCode ErrorCode { get; set; }

        /// <summary>
        /// The description of the error.
        /// </summary>
        [JsonProperty(PropertyName = "errorDescription")]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// The url we tried to load.
        /// </summary>
        [JsonProperty(PropertyName = "validatedURL")]
        public string ValidatedUrl { get; set; }

        /// <summary>
        /// True if the request was for main frame. False if for iframe within the page.
        /// </summary>
        [JsonProperty(PropertyName = "isMainFrame")]
        public bool IsMainFrame { get; set; }
    }
}
