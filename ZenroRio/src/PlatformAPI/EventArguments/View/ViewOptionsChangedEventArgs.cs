using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    /// <summary>
    /// The diff is kept as an untyped object, while the full options are bound to ViewOptions.
    /// </summary>
    public class ViewOptionsChangedEventArgs : ViewEventArgs
    {
        /**
        * @property optionsDifference 
        * @type { Object } 
        * @description options that have been changed when view update options
        */
        [JsonProperty(PropertyName = "diff")]
        public object OptionsDifference { get; set; }

        /**
        * @property invalidOptions 
        * @type { Array.<string> } 
        * @description invalid options
        */
        [JsonProperty(PropertyName = "invalidOptions")]
        public IEnumerable<string> InvalidOptions { get; set; }

        /**
        * @property options 
        * @type { OF.PlatformAPI.ViewOptions } 
        * @description the updated options
        */
        [JsonProperty(PropertyName = "options")]
        public ViewOptions UpdatedOptions { get; set; }
    }
}
