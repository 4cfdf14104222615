using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    /// <summary>
    /// Holds the favicon URLs as strings.
    /// </summary>
    public class ViewPageFaviconUpdatedEventArgs : ViewEventArgs
    {
        /**
        * @property favicons 
        * @type {Array.<string>} 
        * @description array of favicons urls
        */
        [JsonProperty(PropertyName = "favicons")]
        public IEnumerable<string> Favicons { get; set; }
    }
}
