using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    /// <summary>
    /// Status is bound as a bool, whereas the numeric response code is in HTTPResponseCode.
    /// </summary>
    public class ViewResourceResponseReceivedEventArgs : ViewEventArgs
    {
        /**
         * @property status 
         * @type { boolean } 
         * @description status code of HTTPS
         */
        [JsonProperty(PropertyName = "status")]
        public bool Status { get; set; }

        /**
         * @property newUrl 
         * @type { string } 
         * @description new url
         */
        [JsonProperty(PropertyName = "newUrl")]
        public string NewUrl { get; set; }

        /**
         * @property originalUrl 
         * @type { string } 
         * @description original url
         */
        [JsonProperty(PropertyName = "originalUrl")]
        public string OriginalUrl { get; set; }

        /**
         * @property httpResponseCode 
         * @type { number } 
         * @description server http response code
         */
        [JsonProperty(PropertyName = "httpResponseCode")]
        public int HTTPResponseCode { get; set; }

        /**
         * @property referrer 
         * @type { string } 
         * @description url referrer
         */
        [JsonProperty(PropertyName = "referrer")]
        public string Referrer { get; set; }

        /**
         * @property headers 
         * @type { Array.<string> } 
         * @description http response headers
         */
        [JsonProperty(PropertyName = "headers")]
        public IEnumerable<string> Headers { get; set; }

        /**
         * @property resourceType 
         * @type { string } 
         * @description resource type, can be: mainFrame, subFrame, stylesheet, script, image, font, object, xhr, ping, cspReport, media or other
         */
        [JsonProperty(PropertyName = "resourceType")]
        public string ResourceType { get; set; }
    }
}
