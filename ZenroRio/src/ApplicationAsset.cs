using Newtonsoft.Json;

namespace ZenroRio
{
    /// <summary>
    /// One application asset entry in the manifest's "appAssets". Null fields are omitted.
    /// </summary>
    public class ApplicationAsset
    {
        /// <summary>
        /// Represents a full URL of the application asset.
        /// </summary>
        [JsonProperty(PropertyName = "src", NullValueHandling = NullValueHandling.Ignore)]
        public string SourceUrl { get; set; }

        /// <summary>
        /// Named alias of the asset to be retrieved.
        /// </summary>
        [JsonProperty(PropertyName = "alias", NullValueHandling = NullValueHandling.Ignore)]
        public string Alias { get; set; }

        /// <summary>
        /// Version string that will be parsed as semver if prefixed with v, or else all digits. 
        /// Will be used to trigger overwrite if version is different than cached value.
        /// </summary>
        [JsonProperty(PropertyName = "version", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; set; }

        /// <summary>
        /// Designates local root-folder to build contents of source archive into. 
        /// If path is relative it will be local the application data folder, else 
        /// it will be against some other mapped-root like “%LocalAppData%”, “%AppData%”, “%CommonAppData%”, etc.
        /// </summary>
        [JsonProperty(PropertyName = "args", NullValueHandling = NullValueHandling.Ignore)]
        public string Arguments { get; set; }

        /// <summary>
        /// Designates relative folder path from the target root-folder to unpack source-archive into. 
        /// Convenient when many different archives need to be unpacked into the same root folder - like app-assets version of runtime files.
        /// </summary>
        [JsonProperty(PropertyName = "target", NullValueHandling = NullValueHandling.Ignore)]
        public string Target { get; set; }
    }
}
