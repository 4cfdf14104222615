using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZenroRio
{
    /// <summary>
    /// EventArgs class to return a list of preload scripts with additional information. This gets 
    /// returned for the window.PreloadScriptsEvaluated event.
    /// </summary>
    public class PreloadScriptsEvaluatedEventArgs : WindowEventArgs
    {
        /// <summary>
        /// List of page scripts with info. If a script fails during evaluation the error is recorded when using this
        /// event.
        /// </summary>
        [JsonProperty("preloadScripts")]
        public List<PreloadScript> PreloadScripts
        {
            // Json.NET can fill this through the private setter because the property carries
            // JsonProperty.
            get; private set;
        }
    }
}
