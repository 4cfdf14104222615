using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ZenroRio.PlatformAPI.View;
using System.Collections.Generic;
using System.Drawing;

namespace ZenroRio.PlatformAPI
{
    /// <summary>
    /// Members without an explicit name are written in camel case, and nulls are included.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Include, NamingStrategyType = typeof(CamelCaseNamingStrategy))] // Custom converter is required to allow null values to be serialized.
    public class ViewOptions
    {
        /// <summary>
        /// This is not serialized itself. It reaches JSON only through the #AARRGGBB string
        /// property below.
        /// </summary>
        [JsonIgnore]
        public Color BackgroundColor { get; set; } = Color.Black;

        /// <summary>
        /// Options passed to the overall view (view is a control which overlays a browser and allows us to inject new souce if needed).
        /// </summary>
        [JsonProperty("autoResize")]
        public AutoResizeOptions AutoResize { get; set; }

        /// <summary>
        /// Detailed settings for the Context (Right-click) Menu.
        /// </summary>
        [JsonProperty("contextMenuSettings")]
        public ContextMenuSettings ContextMenuSettings { get; set; }

        /// <summary>
        /// This uses the same #AARRGGBB form as window options. Color.Black gives "#FF000000".
        /// </summary>
        [JsonProperty("backgroundColor")]
        private string BackgroundColorCode
        {
            get
            {
                return $"#{BackgroundColor.A:X2}{BackgroundColor.R:X2}{BackgroundColor.G:X2}" +
                    $"{BackgroundColor.B:X2}";
            }
            set => BackgroundColor = ColorTranslator.FromHtml(value);
        }

        /// <summary>
        /// Arbitrary custom property that a view can set to store data.
        /// </summary>
        [JsonProperty("customData")]
        public object CustomData { get; set; }

        /// <summary>
        /// Defines the api being used.
        /// </summary>
        [JsonProperty("api")]
        public object Api { get; set; }

        /// <summary>
        /// Controls view navigation behavior.
        /// </summary>
        [JsonProperty("contentNavigation")]
        public ContentNavigation ContentNavigation { get; set; }

        /// <summary>
        /// Array of experimental flags to enable.
        /// </summary>
        [JsonProperty("experimental")]
        public object Experimental { get; set; }
    }

    /// <summary>
    /// This adds creation-only settings on top of the shared view options. It inherits the
    /// camel-case naming for unnamed members.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
    public class ViewCreationOptions : ViewOptions
    {
        /// <summary>
        /// Name to uniquely identify view.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Url to load on launch.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// Target to create view under the scope of. Must exist under platform/app.
        /// Views don't belong to windows, but are child view to platform/app.
        /// </summary>
        [JsonProperty("target")]
        public Identity Target { get; set; }

        /// <summary>
        /// Object used to perform custom request header override for http and https requests.
        /// </summary>
        [JsonProperty(PropertyName = "customRequestHeaders")]
        public List<CustomRequestHeader> CustomRequestHeaders { get; set; }

        /// <summary>
        /// The bounds of the view, relative to the bounds of its parent. If left unspecified, the view will default to the size of its parent's clientArea.
        /// </summary>
        [JsonProperty("bounds")]
        public ViewBounds Bounds { get; set; }

        /// <summary>
        ///  Use the constant SHARED_WORKER to access the shared worker.
        /// </summary>
        [JsonProperty("processAffinity")]
        public string ProcessAffinity { get; set; }

        /// <summary>
        /// Keyboard Commands to trigger.
        /// </summary>
        [JsonProperty("hotkeys")]
        public List<Hotkey> Hotkeys { get; set; }

        /// <summary>
        /// File(s) containing you custom java script(s).
        /// This specifies the file that will be used to create and replace the fin APIs with the contents of the passed in file.
        /// </summary>
        [JsonProperty("preloadScripts")]
        public List<PreloadScript> PreloadScripts { get; set; }
    }

    /// <summary>
    /// Per the Bounds property's documentation, these values are relative to the parent's bounds.
    /// </summary>
    public class ViewBounds
    {
        public int Height { get; set; }

        public int Width { get; set; }

        public int Top { get; set; }

        public int Left { get; set; }
    }
}

namespace ZenroRio.PlatformAPI.View
{
    /// <summary>
    /// Null flags are kept in the output, so an unset flag is sent as null rather than omitted.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
    public class AutoResizeOptions
    {
        public bool? Width { get; set; }

        public bool? Height { get; set; }

        public bool? Horizontal { get; set; }

        public bool? Vertical { get; set; }
    }
}
