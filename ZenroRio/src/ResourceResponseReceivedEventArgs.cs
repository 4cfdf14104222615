using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;

namespace ZenroRio
{
    /// <summary>
    /// EventArgs class for the resource-loaded window event.
    /// </summary>
    public class ResourceResponseReceivedEventArgs : WindowEventArgs
    {
        /// <summary>
        /// HTTP response code.
        /// </summary>
        [JsonProperty(PropertyName = "httpResponseCode")]
        public HttpStatusCode HttpResponseCode { get; set; }

        /// <summary>
        /// One of the following strings representing HTTP method types: GET, POST, PUT, TRACE, OPTIONS, DELETE, HEAD, PATCH
        /// </summary>
        [JsonProperty(PropertyName = "requestMethod")]
        public HttpRequestMethod RequestMethod { get; set; }

        /// <summary>
        /// The URL we were redirected to (or null if no redirect)
        /// </summary>
        [JsonProperty(PropertyName = "newUrl")]
        public string NewUrl { get; set; }

        /// <summary>
        /// The original URL which requested the redirect.
        /// </summary>
        [JsonProperty(PropertyName = "originalUrl")]
        public string OriginalUrl { get; set; }

        /// <summary>
        /// The type of resource that requested the redirect. One of: MainFrame, SubFrame, Stylesheet, Script, Image, Font, Object, XmlHttpRequest, Ping, ServiceWorker, Plugin, Prefetch, Favicon, CspReport.
        /// </summary>
        [JsonProperty(PropertyName = "resourceType")]
        public HttpResourceType ResourceType { get; set; }

        /// <summary>
        /// Dictionary of HTTP headers that were sent in the response.
        /// </summary>
        [JsonProperty(PropertyName = "Headers")]
        public Dictionary<string, string[]> Headers { get; private set; }
    }
}
