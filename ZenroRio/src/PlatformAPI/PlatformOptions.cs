using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZenroRio.PlatformAPI
{
    /// <summary>
    /// Configuration options used when starting up/connecting to platform via <see cref="PlatformService.StartPlatformAsync(PlatformOptions, Runtime)"/>.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
    public class PlatformOptions : OptionsEx
    {
        /// <summary>
        /// Defaults live in one place so each property initializer and its DefaultValue attribute
        /// read the same constant and cannot drift apart.
        /// </summary>
        private static class Default
        {
            /// <summary>
            /// Default Application Icon for taskbar
            /// </summary>
            public const string ApplicationIcon = null;

            /// <summary>
            /// Default Main Window Options
            /// </summary>
            public const PlatformWindowOptions MainWindowOptions = null;

            /// <summary>
            /// Default for NonPersistent when starting a Platform.
            /// </summary>
            public const bool NonPersistent = true;

            /// <summary>
            /// Default for ContentNavigationRules when starting a Platform.
            /// </summary>
            public const ContentNavigation ContentNavigationRules = null;

            /// <summary>
            /// Default for SupressWindowAlerts when starting a Platform.
            /// </summary>
            public const bool SupressWindowAlerts = false;

            /// <summary>
            /// The values below have no public property to override them, or are only used as
            /// initializers and DefaultValue arguments.
            /// </summary>
            public const string FrameConnect = "main-window";
            public const bool ChildWindowAutoAuthenticate = true;
            public const bool BrowserPluginsEnabled = false;
            public const bool WebSecurity = true;
            public const string LoadErrorMessage = "There was an error loading the application.";
            public const bool DisableIabSecureLogging = false;
            public const bool EnableFDC3 = false;
            /// <summary>
            /// This is a static field, not a const, because a nullable bool cannot be declared
            /// const. It therefore cannot appear in a DefaultValue attribute, and the property
            /// below has none.
            /// </summary>
            public static bool? IsPlatformController = null;
            public const bool SpellCheck = false;
        }

        /// <summary>
        /// Creates an instance of <see cref="PlatformOptions"/>.
        /// </summary>
        /// <param name="name">Name of platform.</param>
        /// <param name="uuid">UUID of platform. Due to limitation of GalnoDex Runtime, UUID must match parent process'.</param>
        /// <param name="url">Url to load at launch.</param>
        public PlatformOptions(string name, string uuid, string url)
        {
            // Name and UUID have protected setters, so this constructor or a subclass is the only
            // place callers can fix them.
            Name = name;
            UUID = uuid;

            // A fresh window options object is always created here, so MainWindowOptions is
            // non-null after construction even though its declared default is null.
            MainWindowOptions = new PlatformWindowOptions();
            MainWindowOptions.URL = url;
        }

        /// <summary>
        /// The initializer and the DefaultValue attribute must name the same constant. Otherwise a
        /// freshly built object would differ from what the attribute claims as default.
        /// </summary>
        [JsonProperty(PropertyName = "nonPersistent")]
        [DefaultValue(Default.NonPersistent)]
        public bool NonPersistent { get; set; } = Default.NonPersistent;

        /// <summary>
        /// This is private but still serialized through JsonProperty, so every payload carries
        /// "frameConnect" with the fixed value "main-window".
        /// </summary>
        [JsonProperty(PropertyName = "frameConnect")]
        private string FrameConnect { get; set; } = Default.FrameConnect;

        /// <summary>
        /// This is private and always serialized with its initial value of true. Callers have no
        /// way to turn it off.
        /// </summary>
        [JsonProperty(PropertyName = "childWindowAutoAuth")]
        private bool ChildWindowAutoAuthenticate { get; set; } = Default.ChildWindowAutoAuthenticate;

        /// <summary>
        /// This is on by default. Turning it off changes what the platform enforces for loaded
        /// content, not only how it looks.
        /// </summary>
        [JsonProperty(PropertyName = "webSecurity")]
        [DefaultValue(Default.WebSecurity)]
        public bool WebSecurity { get; set; } = Default.WebSecurity;

        /// <summary>
        /// This text is sent as-is. A null value clears it rather than falling back to the default.
        /// </summary>
        [JsonProperty(PropertyName = "loadErrorMessage")]
        [DefaultValue(Default.LoadErrorMessage)]
        public string LoadErrorMessage { get; set; } = Default.LoadErrorMessage;

        /// <summary>
        /// Null is kept in the output, so a missing choice is sent as an explicit null rather than
        /// being dropped from the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "isPlatformController", NullValueHandling = NullValueHandling.Include)]
        public bool? IsPlatformController { get; set; } = Default.IsPlatformController;

        /// <summary>
        /// Name of platform/snapshot provider.
        /// Due to limitation of GalnoDex Runtime, name must match parent process'.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; protected set; }

        /// <summary>
        /// UUID of platform.
        /// Due to limitation of GalnoDex Runtime, UUID must match parent process'.
        /// </summary>
        [JsonProperty(PropertyName = "uuid")]
        public string UUID { get; protected set; }

        /// <summary>
        /// File path of application icon for the taskbar.
        /// </summary>
        [JsonProperty(PropertyName = "applicationIcon")]
        [DefaultValue(Default.ApplicationIcon)]
        public string ApplicationIcon { get; set; } = Default.ApplicationIcon;

        /// <summary>
        /// Options for main window.
        /// </summary>
        [JsonProperty(PropertyName = "mainWindowOptions")]
        [DefaultValue(Default.MainWindowOptions)]
        public PlatformWindowOptions MainWindowOptions { get; set; }

        /// <summary>
        /// Access keys applied to scripting API.
        /// </summary>
        [JsonProperty(PropertyName = "contentNavigation")]
        [DefaultValue(Default.ContentNavigationRules)]
        public ContentNavigation ContentNavigationRules { get; set; }

        /// <summary>
        /// Prevent default behavior of GalnoDex browser window during HTML dialog prompts.
        /// </summary>
        [JsonProperty(PropertyName = "customWindowAlert")]
        [DefaultValue(Default.SupressWindowAlerts)]
        public bool SupressWindowAlerts { get; set; }

        /// <summary>
        /// Specify if the application is to be started as Platform.
        /// </summary>
        [Obsolete]
        public bool IsAdmin { get; set; }

        /// <summary>
        /// Version of GalnoDex runtime to be used to launch application.  This must match parent runtime.
        /// </summary>
        [Obsolete]
        public string Version { get; set; }

        /// <summary>
        /// If set to true, then the API will allow rendering of plugged elements.
        /// </summary>
        [JsonProperty(PropertyName = "plugins")]
        [DefaultValue(Default.BrowserPluginsEnabled)]
        public bool BrowserPluginsEnabled { get; set; }

        /// <summary>
        /// If set to true, IAB messages will no longer be logged (i.e., not stored in any log files and not piped to V8 logging).
        /// </summary>
        [JsonProperty(PropertyName = "disableIabSecureLogging")]
        [DefaultValue(Default.DisableIabSecureLogging)]
        public bool DisableIabSecureLogging { get; set; }

        /// <summary>
        /// If set to true, galnodex platform windows will be granted access to the FDC3 API, specified in platform and window manifests.
        /// </summary>
        [JsonProperty(PropertyName = "fdc3Api")]
        [DefaultValue(Default.EnableFDC3)]
        public bool EnableFDC3 { get; set; }

        /// <summary>
        /// Default <see cref="ZenroRio.PlatformAPI.Layout.PlatformLayoutConfiguration">Layout Configuration</see> to use for the platform windows.
        /// </summary>
        [JsonProperty(PropertyName = "defaultWindowOptions", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        public object DefaultWindowOptions { get; set; }

        /// <summary>
        /// Default <see cref="ZenroRio.PlatformAPI.Layout.BoundsLayoutConfiguration">Bounds Layout Configuration</see> to use for the platform views.
        /// </summary>
        [JsonProperty(PropertyName = "defaultViewOptions", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        public object DefaultViewOptions { get; set; }

        /// <summary>
        /// Indicates whether the platform should use the default galnodex commands when the shortcuts are invoked: F5, F12, Escape, Ctrl+r, Ctrl+Shift+i, Ctrl+f, Ctrl+p, Ctrl+n, Ctrl+Tab.
        /// </summary>
        [JsonProperty(PropertyName = "disableDefaultCommands")]
        public bool DisableDefaultCommands { get; set; }

        /// <summary>
        /// If set to true, all text boxes within the platform will have high-light; incorrect spelling encircled with "red" wavy line.
        /// Defaults to false.
        /// </summary>
        [JsonProperty(PropertyName = "spellCheck")]
        [DefaultValue(Default.SpellCheck)]
        public bool SpellCheck { get; set; } = Default.SpellCheck;

        /// <summary>
        /// Commands to override default galnodex shortcut commands.
        /// </summary>
        [JsonProperty(PropertyName = "commands", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        public List<ShortcutOverride> Commands { get; set; }

        /// <summary>
        /// Per origin configuration of platform API capabilities.
        /// </summary>
        [JsonProperty(PropertyName = "permissions", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        public object Permissions { get; set; }

        /// <summary>
        /// External provider to be used in place of the default native provider.
        /// </summary>
        [JsonProperty(PropertyName = "providerUrl", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        public string ProviderUrl { get; set; }

        /// <summary>
        /// Saved state of the layout.
        /// </summary>
        [JsonProperty(PropertyName = "snapshot", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        public Snapshot Snapshot { get; set; }
    }
}
