/*
 * Describes the whole startup manifest as JSON, with nested options objects for analytics, the
 * runtime, the startup application, the install dialog, the shortcut and support details. Values
 * set as local paths (assets, LRS, splash screen image, runtime assets) are stored as given. They
 * are turned into URI strings by ManifestUtils.ConvertPathToUriString only when read for output,
 * so a relative path that is not an absolute URI resolves against the working directory at that
 * moment. Private members marked for JSON map the public properties onto the manifest's field
 * names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenroRio
{
    internal class StartUpManifest
    {
        [JsonProperty(PropertyName = "analytics", NullValueHandling = NullValueHandling.Ignore)]
        public AnalyticsOptions AnalyticsOptions { get; set; }

        [JsonProperty(PropertyName = "appAssets", NullValueHandling = NullValueHandling.Ignore)]
        private List<ApplicationAsset> ApplicationAssetsInternal
        {
            // An empty or null list yields null, which NullValueHandling.Ignore then leaves out,
            // so "appAssets" appears only when at least one asset is present. Reading JSON
            // replaces the whole list.
            get { return this.ApplicationAssets?.Count > 0 ? this.ApplicationAssets : null; }
            set { this.ApplicationAssets = value; }
        }
        [JsonIgnore]
        public List<ApplicationAsset> ApplicationAssets { get; private set; } = new List<ApplicationAsset>();

        [JsonIgnore]
        public string AssetsPath { get; set; }
        [JsonIgnore]
        private string runtimeAssetsUrl { get; set; }

        [JsonProperty(PropertyName = "overrideConfigUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string OverrideConfigUrl { get; set; }

        [JsonProperty(PropertyName = "assetsUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string AssetsUrl
        {
            // A null or empty AssetsPath is returned unchanged, so a null path drops the field
            // from the output.
            get { return ManifestUtils.ConvertPathToUriString(this.AssetsPath); }
            private set { this.AssetsPath = value; }
        }

        [JsonProperty(PropertyName = "devtools_port", NullValueHandling = NullValueHandling.Ignore)]
        public int? DevToolsPort { get; set; }

        [JsonProperty(PropertyName = "dialogSettings", NullValueHandling = NullValueHandling.Ignore)]
        public InstallDialogOptions InstallDialogOptions { get; set; }

        [JsonProperty(PropertyName = "licenseKey", NullValueHandling = NullValueHandling.Ignore)]
        public string LicenseKey { get; set; }

        [JsonIgnore]
        public string LrsUrl { get; set; }
        [JsonProperty(PropertyName = "lrsUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string LrsUrlInternal
        {
            get
            {
                return ManifestUtils.ConvertPathToUriString(this.LrsUrl);
            }
            set
            {
                this.LrsUrl = value;
            }
        }

        /// <summary>
        /// This field is written even when false, because no default-value handling applies to it.
        /// </summary>
        [JsonProperty("offlineAccess")]
        public bool OfflineAccess { get; set; }

        [JsonProperty(PropertyName = "runtime")]
        public RuntimeManifest RuntimeManifest { get; set; }

        [JsonProperty("shortcut", NullValueHandling = NullValueHandling.Ignore)]
        public Shortcut Shortcut { get; set; }

        [JsonIgnore]
        public string SplashScreenImagePath { get; set; }

        [JsonProperty("splashScreenImage", NullValueHandling = NullValueHandling.Ignore)]
        public string SplashScreenImageUrl
        {
            get { return ManifestUtils.ConvertPathToUriString(this.SplashScreenImagePath); }
            private set { this.SplashScreenImagePath = value; }
        }

        [JsonIgnore]
        public ApplicationOptions StartupApplicationOptions { get; set; }

        // ReSharper disable once InconsistentNaming
        [JsonProperty(PropertyName = "startup_app", NullValueHandling = NullValueHandling.Ignore)]
        private ApplicationOptions StartupApplicationOptionsInternal
        {
            // With only a setter, this member receives "startup_app" when JSON is read but gives
            // Json.NET nothing to write, and StartupApplicationOptions itself is ignored.
            set { this.StartupApplicationOptions = value; }
        }

        [JsonProperty("supportInformation", NullValueHandling = NullValueHandling.Ignore)]
        public SupportInformation SupportInformation { get; set; }

        /// <summary>
        /// DefaultValueHandling.Ignore leaves out a port of 0, so the field appears only when a
        /// port has been set.
        /// </summary>
        [JsonProperty(PropertyName = "websocket_port", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public int Port { get; set; }

        [JsonProperty(PropertyName = "runtimeAssetsUrl", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string RuntimeAssetsUrl
        {
            get { return ManifestUtils.ConvertPathToUriString(this.runtimeAssetsUrl); }
            set { this.runtimeAssetsUrl = value; }
        }
    }
}
