using Newtonsoft.Json;

namespace ZenroRio
{
    /// <summary>
    /// A runtime archive override entry. Null fields are omitted from the JSON.
    /// </summary>
    public class RuntimeAsset
    {
        /// <summary>
        /// Full runtime archive URL. This is not the same as what is in the runtime.source. This should be a link to an archive file (.zip format)
        /// that contains the runtime binaries.
        /// </summary>
        [JsonProperty(PropertyName = "src", NullValueHandling = NullValueHandling.Ignore)]
        public string SourceUrl { get; set; }

        /// <summary>
        /// Runtime version to match this override (ex: "v8.1.0").
        /// </summary>
        [JsonProperty(PropertyName = "version", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; set; }

        /// <summary>
        /// Relative folder path from the runtimes folder of where to build out the archive file contents. 
        /// Often the same as runtimeVersion.
        /// </summary>
        [JsonProperty(PropertyName = "dest", NullValueHandling = NullValueHandling.Ignore)]
        public string Destination { get; set; }
    }
}
