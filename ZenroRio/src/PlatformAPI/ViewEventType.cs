using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ZenroRio.PlatformAPI
{
    /// <summary>
    /// View event type
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ViewEventType
    {
        /// <summary>
        /// View crashed
        /// </summary>
        [EnumMember(Value = "crashed")]
        Crashed = 0,
        /// <summary>
        /// View created
        /// </summary>
        [EnumMember(Value = "created")]
        Created = 1,
        /// <summary>
        /// View destroyed
        /// </summary>
        [EnumMember(Value = "destroyed")]
        Destroyed = 2,
        /// <summary>
        /// View theme color changed
        /// </summary>
        [EnumMember(Value = "did-change-theme-color")]
        DidChangeThemeColor = 3,
        /// <summary>
        /// View file download completed
        /// </summary>
        [EnumMember(Value = "file-download-completed")]
        FileDownloadCompleted = 4,
        /// <summary>
        /// View file download progress
        /// </summary>
        [EnumMember(Value = "file-download-progress")]
        FileDownloadProgress = 5,
        /// <summary>
        /// View file download started
        /// </summary>
        [EnumMember(Value = "file-download-started")]
        FileDownloadStarted = 6,
        /// <summary>
        /// View hidden
        /// </summary>
        [EnumMember(Value = "hidden")]
        Hidden = 7,
        /// <summary>
        /// View hotkey pressed
        /// </summary>
        [EnumMember(Value = "hotkey")]
        Hotkey = 8,
        /// <summary>
        /// View navigation rejected
        /// </summary>
        [EnumMember(Value = "navigation-rejected")]
        NavigationRejected = 9,
        /// <summary>
        /// View options changed
        /// </summary>
        [EnumMember(Value = "options-changed")]
        OptionsChanged = 10,
        /// <summary>
        /// View page favicon updated
        /// </summary>
        [EnumMember(Value = "page-favicon-updated")]
        PageFaviconUpdated = 11,
        /// <summary>
        /// View page title updated
        /// </summary>
        [EnumMember(Value = "page-title-updated")]
        PageTitleUpdated = 12,
        /// <summary>
        /// View resource load failed
        /// </summary>
        [EnumMember(Value = "resource-load-failed")]
        ResourceLoadFailed = 13,
        /// <summary>
        /// View resource response received
        /// </summary>
        [EnumMember(Value = "resource-response-received")]
        ResourceResponseReceived = 14,
        /// <summary>
        /// View shown
        /// </summary>
        [EnumMember(Value = "shown")]
        Shown = 15,
        /// <summary>
        /// View target changed
        /// </summary>
        [EnumMember(Value = "target-changed")]
        TargetChanged = 16,
        /// <summary>
        /// View focused
        /// </summary>
        [EnumMember(Value = "focused")]
        ViewFocused = 17
    }
}
