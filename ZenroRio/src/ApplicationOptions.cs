using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenroRio
{
    /// <summary>
    /// @nodoc
    /// Defines all available application options.
    /// </summary>
    /// <example>
    /// The example below shows how to create a fully configured application.
    /// <code>
    /// public void InitializeApp()
    /// {
    ///     var applicationConfiguration = new ApplicationOptions("ChatApp", "ChatApp", "http://localhost/chatApp.html")
    ///     {
    ///         ApplicationIcon = "http://localhost/chatAppIcon.png",
    ///         MainWindowOptions = new WindowOptions
    ///         {
    ///             AutoShow = false,
    ///             Saveable = false,
    ///             DefaultWidth = 100,
    ///             DefaultHeight = 50,
    ///             DefaultCentered = true
    ///         },
    ///        SupressWindowAlerts = false
    ///     };
    /// }
    /// </code>
    /// </example>
    public class ApplicationOptions : OptionsEx
    {
        /// <summary>
        /// These constants feed the DefaultValue attributes below, so the attribute defaults and
        /// the initializers stay the same.
        /// </summary>
        private static class Default
        {
            // ReSharper disable NotAccessedField.Local
            public const string ApplicationIcon = null;
            public const WindowOptions MainWindowOptions = null;
            public const bool NonPersistent = true;
            public const ContentNavigation ContentNavigationRules = null;
            public const bool SupressWindowAlerts = false;
            public const string FrameConnect = "main-window";
            public const bool ChildWindowAutoAuthenticate = true;
            public const bool BrowserPluginsEnabled = false;
            public const bool WebSecurity = true;
            public const string LoadErrorMessage = "There was an error loading the application.";
            public const bool DisableIabSecureLogging = false;
            public const bool EnableFDC3 = false;
            // ReSharper restore NotAccessedField.Local
        }

        /// <summary>
        /// Convenience constructor.
        /// </summary>
        /// <param name="name">Name of the application.</param>
        /// <param name="uuid">Unique application identifier.</param>
        /// <param name="url">Application start url.</param>
        public ApplicationOptions(string name, string uuid, string url)
        {
            this.Name = name;
            this.UUID = uuid;

            // The URL is stored only on the main window options. The caller can replace
            // MainWindowOptions later and lose it.
            this.MainWindowOptions = new WindowOptions { URL = url };
        }

        /// <summary>
        /// Name of the application.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; protected set; }

        /// <summary>
        /// Unique application identifier.
        /// </summary>
        [JsonProperty(PropertyName = "uuid")]
        public string UUID { get; protected set; }

        /// <summary>
        /// The url to use for the icon in the task tray. If one is not set, then the
        /// favicon of the homepage will be used.
        /// </summary>
        [JsonProperty(PropertyName = "applicationIcon"), DefaultValue(Default.ApplicationIcon)]
        public string ApplicationIcon { get; set; }

        /// <summary>
        /// WindowOptions of the main startup screen.  This is the main window that
        /// will be shown when the application starts up.
        /// </summary>
        [JsonProperty(PropertyName = "mainWindowOptions"), DefaultValue(Default.MainWindowOptions)]
        public WindowOptions MainWindowOptions { get; set; }

        /// <summary>
        /// Defaults to true in both the initializer and the attribute, so an unset value matches
        /// the declared default.
        /// </summary>
        [JsonProperty(PropertyName = "nonPersistent"), DefaultValue(Default.NonPersistent)]
        public bool NonPersistent { get; set; } = Default.NonPersistent;

        /// <summary>
        /// The window label to use for the frame that connects to a parent.
        /// </summary>
        [JsonProperty(PropertyName = "frameConnect")]
        private string FrameConnect { get; set; } = Default.FrameConnect;

        /// <summary>
        /// If enabled, child windows will inherit the javascript API context from the parent window.
        /// </summary>
        [JsonProperty(PropertyName = "childWindowAutoAuth")]
        private bool ChildWindowAutoAuthenticate { get; set; } = Default.ChildWindowAutoAuthenticate;

        /// <summary>
        /// Rules that describe content restrictions and navigation behavior.
        /// </summary>
        [JsonProperty(PropertyName = "contentNavigation"), DefaultValue(Default.ContentNavigationRules)]
        public ContentNavigation ContentNavigationRules { get; set; }

        /// <summary>
        /// True to enable browser plugins such as flash. This does not provide any security
        /// and is therefore is disabled by default.
        /// </summary>
        [JsonProperty(PropertyName = "plugins"), DefaultValue(Default.BrowserPluginsEnabled)]
        public bool BrowserPluginsEnabled { get; set; }
        /// <summary>
        /// Disables web security for the application.
        /// </summary>
        [JsonProperty(PropertyName = "webSecurity"), DefaultValue(Default.WebSecurity)]
        public bool WebSecurity { get; set; } = Default.WebSecurity;

        /// <summary>
        /// True prevents alert()'s from opening native windows
        /// </summary>
        [JsonProperty(PropertyName = "customWindowAlert"), DefaultValue(Default.SupressWindowAlerts)]
        public bool SupressWindowAlerts { get; set; }

        /// <summary>
        ///  Message to be displayed when there is an error with window loading.
        /// </summary>
        [JsonProperty(PropertyName = "loadErrorMessage"), DefaultValue(Default.LoadErrorMessage)]
        public string LoadErrorMessage { get; set; } = Default.LoadErrorMessage;
        
        /// <summary>
        /// Disables IAB secure logging. 
        /// Detailed logs are blocked from production environments by default. 
        /// Default false (IAB secure logging is enabled). 
        ///  </summary>
        [JsonProperty(PropertyName = "disableIabSecureLogging"), DefaultValue(Default.DisableIabSecureLogging)]
        public bool DisableIabSecureLogging { get; set; }

        /// <summary>
        /// Enables window.fdc3 in the javascript runtime.
        /// </summary>
        [JsonProperty(PropertyName = "fdc3Api"), DefaultValue(Default.EnableFDC3)]
        public bool EnableFDC3 { get; set; }

        /// <summary>
        /// These properties are public without JsonProperty, so Json.NET still serializes them
        /// under their C# names.
        /// </summary>
        [System.Obsolete]
        public bool IsAdmin
        {
            get;
            set;
        }
        [System.Obsolete]
        public string Version
        {
            get;
            set;
        }

    }
}
