using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    /// <summary>
    /// Reason is sent as a string, even though the doc comment gives its type as Object.
    /// </summary>
    public class ViewCrashedEventArgs : ViewEventArgs
    {
        /**
        * @property reason 
        * @type { Object } 
        * @description reason for a renderer process crash
        */
        [JsonProperty(PropertyName = "reason")]
        public string Reason { get; set; }
    }
}
