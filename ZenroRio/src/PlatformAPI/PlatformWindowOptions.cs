using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenroRio.PlatformAPI.Layout;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Dynamic;
using System.Linq;

namespace ZenroRio.PlatformAPI
{
    /// <summary>
    /// Null values are written by default for every member. Members that need nulls say so
    /// explicitly.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
    public class PlatformWindowOptions : OptionsEx
    {
        /// <summary>
        /// Color cannot be const, which is why BackgroundColor below is static readonly. The other
        /// entries are consts usable in DefaultValue attributes.
        /// </summary>
        private static class Default
        {
            /// <summary>
            /// Default for window name
            /// Default null. If not specified, a randomly generated GUID will be assigned.
            /// </summary>
            public const string Name = null;

            /// <summary>
            /// Default for AcceleratorKeys.
            /// </summary>
            public const AcceleratorKeyOptions AcceleratorKeys = null;

            /// <summary>
            /// Default for AlwaysOnTop.
            /// </summary>
            public const bool AlwaysOnTop = false;

            /// <summary>
            /// Default for AutoShow.
            /// Autoshow window after window creation async request.
            /// </summary>
            public const bool AutoShow = false;

            /// <summary>
            /// Default for ContentNavigationRules.
            /// </summary>
            public const ContentNavigation ContentNavigationRules = null;

            /// <summary>
            /// Default for ContextMenu.
            /// If or not to show the context menu in a snapshot of the application.
            /// </summary>
            public const bool ContextMenu = true;
            public static readonly Color BackgroundColor = Color.Black;
            public const CornerRoundingOptions CornerRounding = null;
            public const object CustomData = null;
            public const bool DefaultCentered = false;
            public const int DefaultHeight = 500;
            public const int DefaultLeft = 100;
            public const int DefaultTop = 100;
            public const int DefaultWidth = 800;
            public const bool Frame = false;
            public const bool HideOnClose = false;
            /// <summary>
            /// -1 means no maximum, matching the property documentation of "Defaults to -1".
            /// </summary>
            public const int MaxHeight = -1;
            public const bool Maximizable = true;
            public const int MaxWidth = -1;
            public const int MinHeight = 0;
            public const bool Minimizable = true;
            public const int MinWidth = 0;
            /// <summary>
            /// Valid opacity runs from 0 (transparent) to 1 (opaque).
            /// </summary>
            public const double Opacity = 1.0;            
            public const List<PreloadScript> PreloadScripts = null;
            public const bool Resizable = true;
            public const ResizeRegionOptions ResizeRegion = null;
            public const bool SaveWindowState = true;
            public const bool Shadow = false;
            public const bool ShowTaskbarIcon = false;
            public const string TaskbarIcon = null;
            public const string TaskbarIconGroup = null;
            /// <summary>
            /// Accepted values are "maximized", "minimized" and "normal".
            /// </summary>
            public const string State = "normal";
            public const string URL = "about:blank";
            public const bool WaitForPageLoadToRender = false;
            public const bool SmallWindow = false;
            public const bool BackgroundThrottling = true;
		}

        /// <summary>
        /// Object used to perform custom request header override for http and https requests.
        /// </summary>
        [JsonProperty(PropertyName = "customRequestHeaders", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        [DefaultValue(null)]
        public List<CustomRequestHeader> CustomRequestHeaders { get; private set; } = new List<CustomRequestHeader>();
        
        /// <summary>
        /// This leaves every property at its initializer. Name stays null so a generated identifier
        /// is assigned by the platform.
        /// </summary>
        public PlatformWindowOptions() { }

        /// <summary>
        /// Constructor for building <see cref="WindowOptions"/> for display in target
        /// new window.
        /// </summary>
        /// <param name="name">Window name.</param>
        public PlatformWindowOptions(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Constructor for building <see cref="WindowOptions"/> for display in target
        /// new window.
        /// </summary>
        /// <param name="name">Window name.</param>
        /// <param name="url">Url to load.</param>
        public PlatformWindowOptions(string name, string url)
        {
            Name = name;
            URL = url;
        }

        [JsonProperty(PropertyName = "api", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        public object Api { get; set; }

        /// <summary>
        /// Determines whether background throttling should be disabled for the window(s).  Background throttling is a feature true Chromium browsers that is used to save memory when a browser window is not displayed.  Disabling it ensures smooth animation, but at the expense of significanty higher memory usage.
        /// </summary>
        [JsonProperty(PropertyName = "backgroundThrottling")]
        [DefaultValue(null)]
        public bool? BackgroundThrottling { get; set; }

        /// <summary>
        /// This name sets the name of the "target" passed in when calling
        /// window.open("url", "target", "name=app1&api.enabled=true");
        /// This is by design to allow for the browser page to notify non galnodex browsers
        /// If you need a unique id then set the alias to a uuid (GUID);
        /// Default null. If not specified, a randomly generated GUID will be assigned.
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        [DefaultValue(Default.Name)]
        public string Name { get; set; } = Default.Name;

        /// <summary>
        /// Defines shortcut overrides available for the 'kiosk' mode windows.
        /// </summary>
        [JsonProperty("accelerator", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        [DefaultValue(Default.AcceleratorKeys)]
        public AcceleratorKeyOptions AcceleratorKeys { get; set; } = Default.AcceleratorKeys;

        /// <summary>
        /// Set if this window needs to be always on top.
        /// Defaults to false.
        /// If set to true then the minWidth & minHeight props will be ignored.
        /// </summary>
        [JsonProperty(PropertyName = "alwaysOnTop")]
        [DefaultValue(Default.AlwaysOnTop)]
        public bool AlwaysOnTop { get; set; } = Default.AlwaysOnTop;

        /// <summary>
        /// Autoshow window after window creation async request.
        /// Generally used with "preload.js". Allows the user to call window.show() when the window is ready for the user to interact with it.
        /// If no js is defined and this value is set to true then the window will be shown after the url has loaded.
        /// </summary>
        [JsonProperty(PropertyName = "autoShow", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        [DefaultValue(null)]
        public Boolean? AutoShow { get; set; }

        /// <summary>
        /// Color shown behind the content until it's ready for display.
        /// </summary>
        [JsonIgnore]
        public Color BackgroundColor { get; set; } = Default.BackgroundColor;

        /// <summary>
        /// "backgroundColor" is the color shown behind the content until it's ready for display.
        /// The text representation will override the percentage, i.e. backgroundColor = "#AARRGGBB"
        /// Default color is black.
        /// </summary>
        [JsonProperty("backgroundColor")]
        private string BackgroundColorCode
        {
            // This formats as #AARRGGBB with two hex digits per channel. Color.Black gives
            // "#FF000000".
            get
            {
                return $"#{BackgroundColor.A:X2}{BackgroundColor.R:X2}{BackgroundColor.G:X2}" +
                    $"{BackgroundColor.B:X2}";
            }
            // This parses HTML color text back into a Color. Formats that ColorTranslator cannot
            // read throw during deserialization.
            set => BackgroundColor = ColorTranslator.FromHtml(value);
        }

        /// <summary>
        /// Access keys applied to scripting API.
        /// </summary>
        [JsonProperty("contentNavigation", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        [DefaultValue(Default.ContentNavigationRules)]
        public ContentNavigation ContentNavigationRules { get; set; } = Default.ContentNavigationRules;

        /// <summary>
        /// Show the context menu.
        /// Defaults to true.
        /// </summary>
        [JsonProperty(PropertyName = "contextMenu")]
        [DefaultValue(Default.ContextMenu)]
        public bool? ContextMenu { get; set; } = Default.ContextMenu;

        /// <summary>
        /// Allows for rounding on corners.
        /// </summary>
        [JsonProperty(PropertyName = "cornerRounding", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        [DefaultValue(Default.CornerRounding)]
        private CornerRoundingOptions CornerRounding { get; set; } = Default.CornerRounding;

        /// <summary>
        /// The public integers hide the nested object. When both height and width are 0, the object
        /// is reset to null, so "cornerRounding" is sent as null instead of {0,0}.
        /// </summary>
        [JsonIgnore]
        public int CornerRoundingHeight
        {
            get => CornerRounding?.Height ?? default;
            set
            {
                if (CornerRounding == null)
                {
                    CornerRounding = new CornerRoundingOptions();
                }
                CornerRounding.Height = value;
                // For example, setting height to 5 creates the object. Setting it back to 0 while
                // width is 0 removes it again.
                if (CornerRounding.Height == 0 && CornerRounding.Width == 0)
                {
                    CornerRounding = null;
                }
            }
        }

        [JsonIgnore]
        public int CornerRoundingWidth
        {
            get => CornerRounding?.Width ?? default;
            set
            {
                if (CornerRounding == null)
                {
                    CornerRounding = new CornerRoundingOptions();
                }
                CornerRounding.Width = value;
                // This is the same collapse rule as for height. Both dimensions must be 0 for the
                // object to be dropped.
                if (CornerRounding.Height == 0 && CornerRounding.Width == 0)
                {
                    CornerRounding = null;
                }
            }
        }

        /// <summary>
        /// Arbitrary custom property that a window can set to store data.
        /// </summary>
        [JsonIgnore]
        public object CustomData { get; set; } = Default.CustomData;

        /// <summary>
        /// Arbitrary custom property that a window can set to store data.
        /// </summary>
        [JsonProperty(PropertyName = "customData", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        [DefaultValue(Default.CustomData)]
        private JToken CustomDataInternal
        {
            // Custom data is converted with the camel-case serializer, so its member names reach
            // the JSON in camel case.
            get => CustomData != null ? JToken.FromObject(CustomData, DesktopUtils.CamelCaseSerializer) : null;
            // Incoming custom data becomes an ExpandoObject, so after a round trip CustomData is
            // no longer the caller's original type.
            set => CustomData = value.ToObject<ExpandoObject>();
        }

        /// <summary>
        /// Indicates whether the window should be centered on whatever monitor it appears on. "smallWindow" will be overridden if used with this.
        /// </summary>
        [JsonProperty(PropertyName = "defaultCentered")]
        [DefaultValue(Default.DefaultCentered)]
        public bool DefaultCentered { get; set; } = Default.DefaultCentered;

        /// <summary>
        /// Default window height.
        /// </summary>
        [JsonProperty(PropertyName = "defaultHeight")]
        [DefaultValue(Default.DefaultHeight)]
        public int DefaultHeight { get; set; } = Default.DefaultHeight;

        /// <summary>
        /// Default window left position.
        /// </summary>
        [JsonProperty(PropertyName = "defaultLeft")]
        [DefaultValue(Default.DefaultLeft)]
        public int DefaultLeft { get; set; } = Default.DefaultLeft;

        /// <summary>
        /// Default window top position.
        /// </summary>
        [JsonProperty(PropertyName = "defaultTop")]
        [DefaultValue(Default.DefaultTop)]
        public int DefaultTop { get; set; } = Default.DefaultTop;

        /// <summary>
        /// Default window width.
        /// </summary>
        [JsonProperty(PropertyName = "defaultWidth")]
        [DefaultValue(Default.DefaultWidth)]
        public int DefaultWidth { get; set; } = Default.DefaultWidth;

        /// <summary>
        /// Specifies whether the window should contain default window frame around the content or create borderless window.
        /// Defaults to false.
        /// </summary>
        [JsonProperty(PropertyName = "frame")]
        [DefaultValue(Default.Frame)]
        public bool Frame { get; set; } = Default.Frame;

        /// <summary>
        /// Can be used to set a window's icon (the displayed icon sizes depend on the speciic OS).
        /// </summary>
        [JsonIgnore]
        public string IconPath { get; set; }

        /// <summary>
        /// Can be used to set a window's icon (the displayed icon sizes depend on the speciic OS).
        /// </summary>
        [JsonProperty("icon")]
        public string IconUrl
        {
            // The stored path is converted to a URI string on every read. The private setter
            // stores whatever JSON supplies, unconverted.
            get => ManifestUtils.ConvertPathToUriString(IconPath);
            private set => IconPath = value;
        }

        /// <summary>
        /// Determines if the window hides when the user clicks the window close button instead of closing the window.
        /// Defaults to false.
        /// </summary>
        [Obsolete]
        [JsonProperty(PropertyName = "hideOnClose")]
        [DefaultValue(Default.HideOnClose)]
        public bool HideOnClose { get; set; } = Default.HideOnClose;

        /// <summary>
        /// Window minimum height.
        /// </summary>
        [JsonProperty(PropertyName = "minHeight")]
        [DefaultValue(Default.MinHeight)]
        public int MinHeight { get; set; } = Default.MinHeight;

        /// <summary>
        /// Specifies whether the user should be allowed to maximize the window or not.
        /// Defaults to true.
        /// </summary>
        [JsonProperty(PropertyName = "maximizable")]
        [DefaultValue(Default.Maximizable)]
        public bool Maximizable { get; set; } = Default.Maximizable;

        /// <summary>
        /// Maximum height if maximized. Defaults to -1
        /// </summary>
        [JsonProperty(PropertyName = "maxHeight")]
        [DefaultValue(Default.MaxHeight)]
        public int MaxHeight { get; set; } = Default.MaxHeight;

        /// <summary>
        /// Maximum width if maximized. Defaults to -1
        /// </summary>
        [JsonProperty(PropertyName = "maxWidth")]
        [DefaultValue(Default.MaxWidth)]
        public int MaxWidth { get; set; } = Default.MaxWidth;

        /// <summary>
        /// Window minimum width.
        /// </summary>
        [JsonProperty(PropertyName = "minWidth")]
        [DefaultValue(Default.MinWidth)]
        public int MinWidth { get; set; } = Default.MinWidth;

        /// <summary>
        /// Specifies whether the user should be allowed to minimize the window or not.
        /// Defaults to true.
        /// </summary>
        [JsonProperty(PropertyName = "minimizable")]
        [DefaultValue(Default.Minimizable)]
        public bool Minimizable { get; set; } = Default.Minimizable;

        /// <summary>
        /// Can be used to set window opacity where 0 is transparent and 1 is opaque.
        /// Defaults to 1.
        /// </summary>
        [JsonProperty(PropertyName = "opacity")]
        [DefaultValue(Default.Opacity)]
        public double Opacity { get; set; } = Default.Opacity;

        /// <summary>
        /// This is a view over the first preload script, kept for callers using the single-script
        /// form.
        /// </summary>
        [Obsolete("Use PreloadScripts collection instead.")]
        [JsonIgnore]
        public string PreloadScript
        {
            // This reads only the first entry, or null when there is none. Any later scripts are
            // ignored by this property.
            get => PreloadScripts?.FirstOrDefault()?.Url;
            // Setting it replaces the whole list with one script, or sets the list to null when
            // the value is null.
            set => PreloadScripts = value == null ? null : new List<PreloadScript> { new PreloadScript(value, false) };
        }

        /// <summary>
        /// File(s) containing you custom java script(s).
        /// This specifies the file that will be used to create and replace the window.fin APIs with the contents of the passed in file.
        /// </summary>
        [JsonProperty(PropertyName = "preloadScripts", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        [DefaultValue(Default.PreloadScripts)]
        public List<PreloadScript> PreloadScripts { get; set; }

        /// <summary>
        /// Specifies whether the user should be allowed to change the window size.
        /// Defaults to true.
        /// </summary>
        [JsonProperty(PropertyName = "resizable")]
        [DefaultValue(Default.Resizable)]
        public bool Resizable { get; set; } = Default.Resizable;

        /// <summary>
        /// Allows setting a resizable region on a frame-less window.
        /// </summary>
        [JsonProperty(PropertyName = "resizeRegion", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        [DefaultValue(Default.ResizeRegion)]
        private ResizeRegionOptions ResizeRegion { get; set; } = Default.ResizeRegion;

        /// <summary>
        /// The public integers hide the nested object. When both values equal their defaults (size
        /// 2, corner 4), the object is reset to null.
        /// </summary>
        [JsonIgnore]
        public int ResizeRegionBottomRightCorner
        {
            // When no region is set, the getter reports the default of 4 rather than 0.
            get => ResizeRegion?.BottomRightCorner ?? ResizeRegionOptions.DefaultBottomRightCorner;
            set
            {
                if (ResizeRegion == null)
                {
                    ResizeRegion = new ResizeRegionOptions();
                }
                ResizeRegion.BottomRightCorner = value;
                // For example, setting the corner to 6 creates the object. Setting it back to 4
                // while size is 2 removes it.
                if (ResizeRegion.Size == ResizeRegionOptions.DefaultSize && ResizeRegion.BottomRightCorner == ResizeRegionOptions.DefaultBottomRightCorner)
                {
                    ResizeRegion = null;
                }
            }
        }

        [JsonIgnore]
        public int ResizeRegionSize
        {
            // When no region is set, the getter reports the default of 2.
            get => ResizeRegion?.Size ?? ResizeRegionOptions.DefaultSize;
            set
            {
                if (ResizeRegion == null)
                {
                    ResizeRegion = new ResizeRegionOptions();
                }
                ResizeRegion.Size = value;
                // This is the same collapse rule as for the corner. Both values must be at their
                // defaults for the object to be dropped.
                if (ResizeRegion.Size == ResizeRegionOptions.DefaultSize && ResizeRegion.BottomRightCorner == ResizeRegionOptions.DefaultBottomRightCorner)
                {
                    ResizeRegion = null;
                }
            }
        }

        /// <summary>
        /// Used to save the last state of the window while exiting and restore it when window is relaunched.
        /// Defaults to true.
        /// </summary>
        [JsonProperty(PropertyName = "saveWindowState")]
        [DefaultValue(Default.SaveWindowState)]
        public bool SaveWindowState { get; set; } = Default.SaveWindowState;

        /// <summary>
        /// Specifies whether the window should have shadow on Mac, 1 px border around the window on Windows. Defaults to false.
        /// Has no affect on Linux.
        /// </summary>
        [JsonProperty("shadow")]
        [DefaultValue(Default.Shadow)]
        public bool Shadow { get; set; } = Default.Shadow;

        /// <summary>
        /// Indicates whether an icon is displayed in the operating system taskbar (Microsoft Windows 7 and above only) representing the window.
        /// Defaults to false.
        /// </summary>
        [JsonProperty(PropertyName = "showTaskbarIcon")]
        [DefaultValue(Default.ShowTaskbarIcon)]
        public bool ShowTaskbarIcon { get; set; } = Default.ShowTaskbarIcon;

        [Obsolete("Use IconPath property instead.")]
        [JsonProperty(PropertyName = "taskbarIcon", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        [DefaultValue(Default.TaskbarIcon)]
        public string TaskbarIcon { get; set; } = Default.TaskbarIcon;

        /// <summary>
        /// This is intended to be used together with the taskbarIconGroup property to build custom application groups for grouping application windows
        /// </summary>
        [JsonProperty("taskbarIconGroup", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        [DefaultValue(Default.TaskbarIconGroup)]
        public string TaskbarIconGroup { get; set; } = Default.TaskbarIconGroup;

        /// <summary>
        /// Defines window state. Can be set to: maximized, minimized, normal. Defaults to normal.
        /// </summary>
        [JsonProperty(PropertyName = "state", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        [DefaultValue(Default.State)]
        public string State { get; set; } = Default.State;

        /// <summary>
        /// URL to load in the window.
        /// </summary>
        [JsonProperty(PropertyName = "url", NullValueHandling = NullValueHandling.Include)] // Custom converter is required to allow null values to be serialized.
        [DefaultValue(null)]
        public string URL { get; set; }

        /// <summary>
        /// Instructs the Runtime to withold rendering window until page has been completely loaded. Defaults to false.
        /// </summary>
        [JsonProperty(PropertyName = "waitForPageLoad")]
        [DefaultValue(Default.WaitForPageLoadToRender)]
        public bool WaitForPageLoadToRender { get; set; } = Default.WaitForPageLoadToRender;

        /// <summary>
        /// The window will bechild-window-centered(children of the current screen)used as the "centering" property mainly used for dialogs.
        /// "SmallWindow" overrides left and top position, defaultLeft and defaultTop properties
        /// </summary>
        [JsonProperty(PropertyName = "smallWindow")]
        [DefaultValue(Default.SmallWindow)]
        public bool SmallWindow { get; set; } = Default.SmallWindow;

        /// <summary>
        /// The default Layout Configuration for the platform views.
        /// </summary>
        [JsonProperty(PropertyName = "layout", NullValueHandling = NullValueHandling.Include)] 
        public PlatformLayoutConfiguration Layout { get; set; } = null;

        /// <summary>
        /// This is private so callers only use the integer properties, which keep the
        /// null-when-zero rule.
        /// </summary>
        private class CornerRoundingOptions
        {
            [JsonProperty(PropertyName = "height")]
            public int Height { get; set; }

            [JsonProperty(PropertyName = "width")]
            public int Width { get; set; }
        }

        /// <summary>
        /// These defaults must match the values used in the collapse checks above, or a default
        /// region would be sent explicitly.
        /// </summary>
        private class ResizeRegionOptions
        {
            public const int DefaultSize = 2;

            public const int DefaultBottomRightCorner = 4;

            [JsonProperty(PropertyName = "size")]
            [DefaultValue(DefaultSize)]
            public int Size { get; set; } = DefaultSize;

            [JsonProperty(PropertyName = "bottomRightCorner")]
            [DefaultValue(DefaultBottomRightCorner)]
            public int BottomRightCorner { get; set; } = DefaultBottomRightCorner;
        }
    }
}
