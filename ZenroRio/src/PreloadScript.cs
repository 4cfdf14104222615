using Newtonsoft.Json;

namespace ZenroRio
{
    /// <summary>
    /// Script to be preloaded. 
    /// Can be either an absolute URL, a local file path, or a relative URL. Paths/URLs may not contain HTML encoding characters.
    /// </summary>
    public class PreloadScript
    {
        /// <summary>
        /// The path goes through Url's setter into Path. The Url getter returns the converted URI
        /// form.
        /// </summary>
        public PreloadScript(string path, bool optional)
        {
            this.Url = path;
            this.Optional = optional;
        }

        [JsonIgnore]
        public string Path { get; set; }

        [JsonProperty("url")]
        public string Url
        {
            get { return ManifestUtils.ConvertPathToUriString(this.Path); }
            private set { this.Path = value; }
        }

        /// <summary>
        /// Execution and Loading State.
        /// </summary>
        [JsonProperty("state", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public PreloadScriptState State { get; protected set; }

        /// <summary>
        /// If true and the resource cannot be loaded, preload proceeds as if the resource were not 
        /// specified in the manifest. If false and the resource cannot be loaded, all preload handling halts. 
        /// Error will be reported in console.log.
        /// </summary>
        [JsonProperty("optional")]
        public bool Optional { get; set; }
    }
}
