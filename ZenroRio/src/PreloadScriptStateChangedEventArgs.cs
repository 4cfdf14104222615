using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZenroRio
{
    /// <summary>
    /// EventArgs class that represents an asyncronous change to a state of a single preload script.
    /// Used as the EventArgs for the window events PreloadScriptLoaded and PreloadScriptParsed.
    /// </summary>
    public class PreloadScriptStateChangedEventArgs : WindowEventArgs
    {
        /// <summary>
        /// The list stays private, and only its first entry is exposed.
        /// </summary>
        [JsonProperty("preloadScripts")]
        List<PreloadScript> PreloadScripts {
            get;
            set;
        }

        /// <summary>
        /// PreloadScript object for the script which this event pertains to.
        /// </summary>
        [JsonIgnore]
        public PreloadScript PreloadScript
        {
            get
            {
                // Null only when the list itself is absent; otherwise this is the first entry.
                return (PreloadScripts != null) ? PreloadScripts[0] : null;
            }
        }
    }
}
