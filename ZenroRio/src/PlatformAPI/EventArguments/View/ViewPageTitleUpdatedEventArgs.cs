using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    /// <summary>
    /// ExplicitSet reads as false when the key is absent.
    /// </summary>
    public class ViewPageTitleUpdatedEventArgs : ViewEventArgs
    {
        /**
        * @property explicitSet 
        * @type {boolean} 
        * @description indication of whether or not page title was specified explicitly by web page
        */
        [JsonProperty(PropertyName = "explicitSet")]
        public bool ExplicitSet { get; set; }
    }
}
