using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    /// <summary>
    /// The modifier flags and the key identity of the hotkey; each bool reads as false when its key
    /// is absent from the message.
    /// </summary>
    public class ViewHotkeyEventArgs : ViewEventArgs
    {
        /**
        * @property altKey 
        * @type { boolean } 
        * @description true if the ALT kay was down during the key event
        */
        [JsonProperty(PropertyName = "altKey")]
        public bool AltKey { get; set; }

        /**
        * @property code 
        * @type { string } 
        * @description identifies the physical key of the event
        */
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        /**
        * @property ctrlKey 
        * @type { boolean } 
        * @description true if the CTRL kay was down during the key event
        */
        [JsonProperty(PropertyName = "ctrlKey")]
        public bool CtrlKey { get; set; }

        /**
        * @property inputType 
        * @type { string } 
        * @description type of this event
        */
        [JsonProperty(PropertyName = "inputType")]
        public string InputType { get; set; }

        /**
        * @property key 
        * @type { string } 
        * @description the value of the key pressed
        */
        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        /**
        * @property metaKey 
        * @type { boolean } 
        * @description true if the META kay was down during the key event
        */
        [JsonProperty(PropertyName = "metaKey")]
        public bool MetaKey { get; set; }

        /**
        * @property repeat 
        * @type { boolean } 
        * @description true if the repeat key was down during the key event
        */
        [JsonProperty(PropertyName = "repeat")]
        public bool Repeat { get; set; }

        /**
        * @property shiftKey 
        * @type { boolean } 
        * @description true if the SHIFT kay was down during the key event
        */
        [JsonProperty(PropertyName = "shiftKey")]
        public bool ShiftKey { get; set; }
    }
}
