using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ZenroRio
{
    /// <summary>
    /// Window event type
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum WindowEventType
    {
        /// <summary>
        /// Window created
        /// </summary>
        [EnumMember(Value = "created")]
        Created = 0,
        /// <summary>
        /// Window initialized
        /// </summary>
        [EnumMember(Value = "initialized")]
        Initialized = 1,
        /// <summary>
        /// Window connected
        /// </summary>
        [EnumMember(Value = "connected")]
        Connected = 2,
        /// <summary>
        /// Window show requested, this event will only be emitted if window option autoShow is 
        /// set to false when it was created
        /// </summary>
        [EnumMember(Value = "show-requested")]
        ShowRequested = 3,
        /// <summary>
        /// Window shown
        /// </summary>
        [EnumMember(Value = "shown")]
        Shown = 4,
        /// <summary>
        /// Window close requested
        /// </summary>
        [EnumMember(Value = "close-requested")]
        CloseRequested = 5,
        /// <summary>
        /// Window closed
        /// </summary>
        [EnumMember(Value = "closed")]
        Closed = 6,
        /// <summary>
        /// Window hidden
        /// </summary>
        [EnumMember(Value = "hidden")]
        Hidden = 7,
        /// <summary>
        /// Window maximized
        /// </summary>
        [EnumMember(Value = "maximized")]
        Maximized = 8,
        /// <summary>
        /// Window minimized
        /// </summary>
        [EnumMember(Value = "minimized")]
        Minimized = 9,
        /// <summary>
        /// Window restored
        /// </summary>
        [EnumMember(Value = "restored")]
        Restored = 10,
        /// <summary>
        /// Window focused
        /// </summary>
        [EnumMember(Value = "focused")]
        Focused = 11,
        /// <summary>
        /// Window blurred
        /// </summary>
        [EnumMember(Value = "blurred")]
        Blurred = 12,
        /// <summary>
        /// Window bounds changed
        /// </summary>
        [EnumMember(Value = "bounds-changed")]
        BoundsChanged = 13,
        /// <summary>
        /// Window bounds changing
        /// </summary>
        [EnumMember(Value = "bounds-changing")]
        BoundsChanging = 14,
        /// <summary>
        /// Window DOM content loaded into the underlying web content
        /// </summary>
        [EnumMember(Value = "dom-content-loaded")]
        DomContentLoaded = 15,
        /// <summary>
        /// Window frame enabled
        /// </summary>
        [EnumMember(Value = "frame-enabled")]
        FrameEnabled = 16,
        /// <summary>
        /// Window frame disabled
        /// </summary>
        [EnumMember(Value = "frame-disabled")]
        FrameDisabled = 17,
        /// <summary>
        /// User authentication needed for this window
        /// </summary>
        [EnumMember(Value = "auth-requested")]
        AuthenticationRequested = 18,
        /// <summary>
        /// Window bounds changing by user interaction
        /// </summary>
        [EnumMember(Value = "begin-user-bounds-changing")]
        BeginUserBoundsChanging = 19,
        /// <summary>
        /// Window bounds change by user interaction has ended
        /// </summary>
        [EnumMember(Value = "end-user-bounds-changing")]
        EndUserBoundsChanging = 20,
        /// <summary>
        /// Window is not responding
        /// </summary>
        [EnumMember(Value = "not-responding")]
        NotResponding = 21,
        /// <summary>
        /// Window is responding
        /// </summary>
        [EnumMember(Value = "responding")]
        Responding = 22,
        /// <summary>
        /// A window was created
        /// </summary>
        [EnumMember(Value = "window-created")]
        WindowCreated = 23,
        /// <summary>
        /// A window was closed
        /// </summary>
        [EnumMember(Value = "window-closed")]
        WindowClosed = 24,
        /// <summary>
        /// A window requested an alert
        /// </summary>
        [EnumMember(Value = "window-alert-requested")]
        WindowAlertRequested = 25,
        /// <summary>
        /// A window navigation was rejected
        /// </summary>
        [EnumMember(Value = "window-navigation-rejected")]
        WindowNavigationRejected = 26,
        /// <summary>
        /// A window requested to be shown
        /// </summary>
        [EnumMember(Value = "window-show-requested")]
        WindowShowRequested = 27,
        /// <summary>
        /// Window authentication requested
        /// </summary>
        [EnumMember(Value = "window-auth-requested")]
        WindowAuthenticationRequested = 28,
        /// <summary>
        /// Window is not responding
        /// </summary>
        [EnumMember(Value = "window-not-responding")]
        WindowNotResponding = 29,
        /// <summary>
        /// Window is responding
        /// </summary>
        [EnumMember(Value = "window-responding")]
        WindowResponding = 30,
        /// <summary>
        /// Resource response received
        /// </summary>
        [EnumMember(Value = "resource-response-received")]
        ResourceResponseReceived = 31,
        /// <summary>
        /// Resource load failed
        /// </summary>
        [EnumMember(Value = "resource-load-failed")]
        ResourceLoadFailed = 32,
        /// <summary>
        /// View crashed
        /// </summary>
        [EnumMember(Value = "crashed")]
        Crashed = 33,
        /// <summary>
        /// View embedded
        /// </summary>
        [EnumMember(Value = "embedded")]
        Embedded = 34,
        /// <summary>
        /// View external process started
        /// </summary>
        [EnumMember(Value = "external-process-started")]
        ExternalProcessStarted = 35,
        /// <summary>
        /// View external process exited
        /// </summary>
        [EnumMember(Value = "external-process-exited")]
        ExternalProcessExited = 36,
        /// <summary>
        /// View navigation rejected
        /// </summary>
        [EnumMember(Value = "navigation-rejected")]
        NavigationRejected = 37,
        /// <summary>
        /// View out of memory
        /// </summary>
        [EnumMember(Value = "out-of-memory")]
        OutOfMemory = 38,
        /// <summary>
        /// View Preload scripts evaluated
        /// </summary>
        [EnumMember(Value = "preload-scripts-state-changed")]
        PreloadScriptsEvaluated = 39,
        /// <summary>
        /// View preload scripts state changed
        /// </summary>
        [EnumMember(Value = "preload-scripts-state-changing")]
        PreloadScriptStateChanged = 40,
        /// <summary>
        /// View reloaded
        /// </summary>
        [EnumMember(Value = "reloaded")]
        Reloaded = 41,
        /// <summary>
        /// Window frame connected
        /// </summary>
        [EnumMember(Value = "frame-connected")]
        FrameConnected = 42,
        /// <summary>
        /// Entity crashed
        /// </summary>
        [EnumMember(Value = "window-crashed")]
        WindowCrashed = 43,
        /// <summary>
        /// Web content finished loading
        /// </summary>
        [EnumMember(Value = "window-end-load")]
        WindowEndLoaded = 44,
        /// <summary>
        /// Entity out of memory
        /// </summary>
        [EnumMember(Value = "window-out-of-memory")]
        WindowOutOfMemory = 45,
        /// <summary>
        /// Entity reloaded
        /// </summary>
        [EnumMember(Value = "window-reloaded")]
        WindowReloaded = 46,
        /// <summary>
        /// Entity start loading web content
        /// </summary>
        [EnumMember(Value = "window-start-load")]
        WindowStartLoad = 47,
        /// <summary>
        /// Entity blurred
        /// </summary>
        [EnumMember(Value = "window-blurred")]
        WindowBlurred = 48,
        /// <summary>
        /// Entity bounds changed
        /// </summary>
        [EnumMember(Value = "window-bounds-changed")]
        WindowBoundsChanged = 49,
        /// <summary>
        /// Entity bounds changing
        /// </summary>
        [EnumMember(Value = "window-bounds-changing")]
        WindowBoundsChanging = 50,
        /// <summary>
        /// Entity closing
        /// </summary>
        [EnumMember(Value = "window-closing")]
        WindowClosing = 51,
        /// <summary>
        /// Entity disabled frame bounds changed
        /// </summary>
        [EnumMember(Value = "window-disabled-frame-bounds-changed")]
        WindowDisabledFrameBoundsChanged = 52,
        /// <summary>
        /// Entity disabled frame bounds changing
        /// </summary>
        [EnumMember(Value = "window-disabled-frame-bounds-changing")]
        WindowDisabledFrameBoundsChanging = 53,
        /// <summary>
        /// Entity embedded
        /// </summary>
        [EnumMember(Value = "window-embedded")]
        WindowEmbedded = 54,
        /// <summary>
        /// Entity external process exited
        /// </summary>
        [EnumMember(Value = "window-external-process-exited")]
        WindowExternalProcessExited = 55,
        /// <summary>
        /// Entity external process started
        /// </summary>
        [EnumMember(Value = "window-external-process-started")]
        WindowExternalProcessStarted = 56,
        /// <summary>
        /// Entity file download completed
        /// </summary>
        [EnumMember(Value = "window-file-download-completed")]
        WindowFileDownloadCompleted = 57,
        /// <summary>
        /// Entity file download progress
        /// </summary>
        [EnumMember(Value = "window-file-download-progress")]
        WindowFileDownloadProgress = 58,
        /// <summary>
        /// Entity file download started
        /// </summary>
        [EnumMember(Value = "window-file-download-started")]
        WindowFileDownloadStarted = 59,
        /// <summary>
        /// Entity focused
        /// </summary>
        [EnumMember(Value = "window-focused")]
        WindowFocused = 60,
        /// <summary>
        /// Entity frame disabled
        /// </summary>
        [EnumMember(Value = "window-frame-disabled")]
        WindowFrameDisabled = 61,
        /// <summary>
        /// Entity frame enabled
        /// </summary>
        [EnumMember(Value = "window-frame-enabled")]
        WindowFrameEnabled = 62,
        /// <summary>
        /// Window's group changed
        /// </summary>
        [EnumMember(Value = "window-group-changed")]
        WindowGroupChanged = 63,
        /// <summary>
        /// Entity was hidden
        /// </summary>
        [EnumMember(Value = "window-hidden")]
        WindowHidden = 64,
        /// <summary>
        /// Entity initialized
        /// </summary>
        [EnumMember(Value = "window-initialized")]
        WindowInitialized = 65,
        /// <summary>
        /// Entity maximized
        /// </summary>
        [EnumMember(Value = "window-maximized")]
        WindowMaximized = 66,
        /// <summary>
        /// Entity minimized
        /// </summary>
        [EnumMember(Value = "window-minimized")]
        WindowMinimized = 67,
        /// <summary>
        /// Entity restored
        /// </summary>
        [EnumMember(Value = "window-restored")]
        WindowRestored = 68,
        /// <summary>
        /// Entity shown
        /// </summary>
        [EnumMember(Value = "window-shown")]
        WindowShown = 69,
        /// <summary>
        /// Window Preload scripts evaluated
        /// </summary>
        [EnumMember(Value = "window-preload-scripts-state-changed")]
        WindowPreloadScriptsStateChanged = 70,
        /// <summary>
        /// Window Preload scripts state changed
        /// </summary>
        [EnumMember(Value = "window-preload-scripts-state-changing")]
        WindowPreloadScriptsStateChanging = 71,
        /// <summary>
        /// View attached
        /// </summary>
        [EnumMember(Value = "view-attached")]
        PlatformViewAttached = 72,
        /// <summary>
        /// View detached
        /// </summary>
        [EnumMember(Value = "view-detached")]
        PlatformViewDetached = 73,
        /// <summary>
        /// Layout initialzed
        /// </summary>
        [EnumMember(Value = "layout-initialized")]
        LayoutInitialized = 74,
        /// <summary>
        /// Layout ready
        /// </summary>
        [EnumMember(Value = "layout-ready")]
        LayoutReady = 75
    }
}
