/*
 * Adds the JSON "color" string to the base view fields for DidChangeThemeColor handlers; it stays
 * null when the payload omits it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    public class ViewDidChangeThemeColorEventArgs : ViewEventArgs
    {
        /**
        * @property color 
        * @type { string } 
        * @description theme color
        */
        [JsonProperty(PropertyName = "color")]
        public string Color { get; set; }
    }
}
