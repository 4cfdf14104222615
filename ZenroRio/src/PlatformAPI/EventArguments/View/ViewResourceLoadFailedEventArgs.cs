using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    /// <summary>
    /// The error code and the main-frame flag are bound as strings, so callers have to parse them.
    /// </summary>
    public class ViewResourceLoadFailedEventArgs : ViewEventArgs
    {
        /**
        * @property chromiumErrorCode 
        * @type { string } 
        * @description chromium error code
        */
        [JsonProperty(PropertyName = "errorCode")]
        public string ChromiumErrorCode { get; set; }

        /**
        * @property errorDescription 
        * @type { string } 
        * @description error description
        */
        [JsonProperty(PropertyName = "errorDescription")]
        public string ErrorDescription { get; set; }

        /**
        * @property validatedURL 
        * @type { string } 
        * @description validated url
        */
        [JsonProperty(PropertyName = "validatedURL")]
        public string ValidatedURL { get; set; }

        /**
        * @property isMainFrame 
        * @type { boolean } 
        * @description whether the resource loaded into mains frame (iframe) 
        */
        [JsonProperty(PropertyName = "isMainFrame")]
        public string IsMainFrame { get; set; }
    }
}
