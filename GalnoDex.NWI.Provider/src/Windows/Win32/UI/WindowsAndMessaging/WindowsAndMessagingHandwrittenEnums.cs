using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Windows.Win32.UI.WindowsAndMessaging
{
    /// <summary>
    /// <para>Contains the window's minimized position,  maximized position, and normal position (restored position), and specifies the coordinates of the window's upper-left corner when it is minimized, specifies the  coordinates of the window's upper-left corner when it is maximized, and contains the window's unmaximized and unminimized position.</para>
    /// </summary>
    /// <remarks>
    /// <para><c><c>WINDOWPLACEMENT.length</c></c> must be set before calling <c>GetWindowPlacement</c> or <c>SetWindowPlacement</c>. Following the call to <c>GetWindowPlacement</c>, use the <c>WINDOWPLACEMENT</c> structure to determine the position of the window before it was hidden by ShowWindow, the <c>IconifyWindow</c> and <c>Window.Minimize()</c>macros, or one of the analogous user interface operations (for example, choosing the Minimize command from the window menu).</para>
    /// <para>The flags member controls how a window is restored when the user wants to restore it from a minimized state. The member can contain the values specified in the following table.</para>
    /// <para>When GetWindowPlacement copies the structure to the variable pointed to by <c>lpwndpl</c>, the length is set to the size, in bytes, of the <c>WINDOWPLACEMENT</c> structure.</para>
    /// </remarks>
[StructLayout(LayoutKind.Sequential)]
    internal struct WINDOWPLACEMENT
    {
        /// <summary>
        /// <para>Type: <c>UINT</c></para>
        /// <para>The length, in bytes, of the structure. Set the <c>length</c> member to <c>sizeof(WINDOWPLACEMENT)</c> before calling <c>GetWindowPlacement</c> or <c>SetWindowPlacement</c>.</para>
        /// </summary>
        internal uint length;
        /// <summary>
        /// <para>Type: <c>UINT</c></para>
        /// <para>The flags that control the position of the minimized window and the method by which the window is restored. This member can be one or more of the values <c><c>WPF_ASYNCWINDOWPLACEMENT</c></c> or <c><c>WPF_SETMINPOSITION</c></c>.</para>
        /// </summary>
        internal WINDOWPLACEMENT_FLAGS flags;
        /// <summary>
        /// <para>Type: <c>UINT</c></para>
        /// <para>The current show state of the window. This member can be one of the following values. </para>
        /// <para> The application should specify the action to be taken by setting this member to one of the SW_<c>values</c> supported by ShowWindow when it calls the SetWindowPlacement function.</para>
        /// </summary>
        internal SHOW_WINDOW_CMD showCmd;
        /// <summary>
        /// <para>Type: <c>POINT</c></para>
        /// <para>The coordinates of the window's upper-left corner when the window is minimized.</para>
        /// </summary>
        internal Windows.Win32.Foundation.POINT ptMinPosition;
        /// <summary>
        /// <para>Type: <c>POINT</c></para>
        /// <para>The coordinates of the window's upper-left corner when the window is maximized.</para>
        /// </summary>
        internal Windows.Win32.Foundation.POINT ptMaxPosition;
        /// <summary>
        /// <para>Type: <c>RECT</c></para>
        /// <para>The window's coordinates when the window is in the restored position.</para>
        /// </summary>
        internal Windows.Win32.Foundation.RECT rcNormalPosition;
    }

    /// <summary>
    /// Bit flags that can be combined; each member uses its own bit (1, 2 and 4).
    /// </summary>
    [Flags]
    internal enum WINDOWPLACEMENT_FLAGS : uint
    {
        /// <summary>
        /// <para>If the calling thread and the thread that owns the window are attached to different input queues, the system posts the request to the thread that owns the window. This prevents the calling thread from blocking its execution while other threads process the request.</para>
        /// </summary>
        WPF_ASYNCWINDOWPLACEMENT = 0x00000004,
        /// <summary>
        /// <para>The restored window will be maximized, regardless of whether it was maximized before it was minimized. This setting is only valid the next time the window is restored. It does not change the default restoration behavior.</para>
        /// </summary>
        WPF_RESTORETOMAXIMIZED = 0x00000002,
        /// <summary>
        /// <para>The coordinates of the minimized window may be specified. This flag must be specified if the coordinates are set in the <c>ptMinPosition</c> member.</para>
        /// </summary>
        WPF_SETMINPOSITION = 0x00000001,
    }

    /// <summary>
    /// Negative indexes select system-defined window data rather than extra window memory. int
    /// matches the index type GetWindowLong takes.
    /// </summary>
    internal enum WINDOW_LONG_PTR_INDEX : int
    {
        /// <summary>
        /// The only index the shown code reads, in IsWindowAlwaysOnTop.
        /// </summary>
        GWL_EXSTYLE = -20,
        /// <summary>
        /// GWLP_* and GWL_* pairs share the same values, so either name selects the same data.
        /// </summary>
        GWLP_HINSTANCE = -6,
        GWLP_HWNDPARENT = -8,
        GWLP_ID = -12,
        GWL_STYLE = -16,
        /// <summary>
        /// -21 reads the same slot whether it is named GWLP_USERDATA or GWL_USERDATA.
        /// </summary>
        GWLP_USERDATA = -21,
        GWLP_WNDPROC = -4,
        /// <summary>
        /// Alias of GWLP_HINSTANCE; a switch over this enum cannot list both as separate cases.
        /// </summary>
        GWL_HINSTANCE = -6,
        GWL_ID = -12,
        GWL_USERDATA = -21,
        /// <summary>
        /// Alias of GWLP_WNDPROC with the same value, -4.
        /// </summary>
        GWL_WNDPROC = -4,
        /// <summary>
        /// Alias of GWLP_HWNDPARENT with the same value, -8.
        /// </summary>
        GWL_HWNDPARENT = -8,
    }

    /// <summary>
    /// <para>The <c>EnumWindows</c> callback, called once for each top-level window. Return <c>TRUE</c> to continue the enumeration.</para>
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal delegate Windows.Win32.Foundation.BOOL WNDENUMPROC(Windows.Win32.Foundation.HWND param0, Windows.Win32.Foundation.LPARAM param1);

    /// <summary>
    /// <para>Specifies the window sizing and positioning flags.</para>
    /// </summary>
    [Flags]
    internal enum SET_WINDOW_POS_FLAGS : uint
    {
        /// <summary>
        /// <para>If the calling thread and the thread that owns the window are attached to different input queues, the system posts the request to the thread that owns the window. This prevents the calling thread from blocking its execution while other threads process the request.</para>
        /// </summary>
        SWP_ASYNCWINDOWPOS = 0x00004000,
        /// <summary>
        /// <para>Prevents generation of the WM_SYNCPAINT message.</para>
        /// </summary>
        SWP_DEFERERASE = 0x00002000,
        /// <summary>
        /// <para>Draws a border (defined in the window's class description) around the window.</para>
        /// </summary>
        SWP_DRAWFRAME = 0x00000020,
        /// <summary>
        /// <para>Sends a WM_NCCALCSIZE message to the window, even if the window's size is not being changed. If this flag is not specified, WM_NCCALCSIZE is sent only when the window's size is being changed.</para>
        /// </summary>
        SWP_FRAMECHANGED = 0x00000020,
        /// <summary>
        /// <para>Hides the window.</para>
        /// </summary>
        SWP_HIDEWINDOW = 0x00000080,
        /// <summary>
        /// <para>Does not activate the window. If this flag is not set, the window is activated and moved to the top of either the topmost or non-topmost group (depending on the setting of the <c>hWndInsertAfter</c> parameter).</para>
        /// </summary>
        SWP_NOACTIVATE = 0x00000010,
        /// <summary>
        /// <para>Discards the entire contents of the client area. If this flag is not specified, the valid contents of the client area are saved and copied back into the client area after the window is sized or positioned.</para>
        /// </summary>
        SWP_NOCOPYBITS = 0x00000100,
        /// <summary>
        /// <para>Retains the current position (ignores <c>X</c> and <c>Y</c> parameters).</para>
        /// </summary>
        SWP_NOMOVE = 0x00000002,
        /// <summary>
        /// <para>Does not change the owner window's position in the Z order.</para>
        /// </summary>
        SWP_NOOWNERZORDER = 0x00000200,
        /// <summary>
        /// <para>Does not redraw changes. If this flag is set, no repainting of any kind occurs. This applies to the client area, the nonclient area (including the title bar and scroll bars), and any part of the parent window uncovered as a result of the window being moved. When this flag is set, the application must explicitly invalidate or redraw any parts of the window and parent window that need redrawing.</para>
        /// </summary>
        SWP_NOREDRAW = 0x00000008,
        /// <summary>
        /// <para>Same as the SWP_NOOWNERZORDER flag.</para>
        /// </summary>
        SWP_NOREPOSITION = 0x00000200,
        /// <summary>
        /// <para>Prevents the window from receiving the WM_WINDOWPOSCHANGING message.</para>
        /// </summary>
        SWP_NOSENDCHANGING = 0x00000400,
        /// <summary>
        /// <para>Retains the current size (ignores the <c>cx</c> and <c>cy</c> parameters).</para>
        /// </summary>
        SWP_NOSIZE = 0x00000001,
        /// <summary>
        /// <para>Retains the current Z order (ignores the <c>hWndInsertAfter</c> parameter).</para>
        /// </summary>
        SWP_NOZORDER = 0x00000004,
        /// <summary>
        /// <para>Displays the window.</para>
        /// </summary>
        SWP_SHOWWINDOW = 0x00000040,
        /// <summary>
        /// <para>Same as the SWP_NOOWNERZORDER flag.</para>
        /// </summary>
        SWP__NOOWNERZORDER = 0x00000200,
    }

    /// <summary>
    /// <para>How to show the window (the SW_Values constant).</para>
    /// </summary>
    [Flags]
    internal enum SHOW_WINDOW_CMD : uint
    {
        /// <summary>
        /// <para>Minimizes a window, even if the thread that owns the window is not responding. This flag should only be used when minimizing windows from a different thread.</para>
        /// </summary>
        SW_FORCEMINIMIZE = 0x0000000B,
        /// <summary>
        /// <para>Hides the window and activates another window.</para>
        /// </summary>
        SW_HIDE = 0x00000000,
        /// <summary>
        /// <para>Maximizes the specified window.</para>
        /// </summary>
        SW_MAXIMIZE = 0x00000003,
        /// <summary>
        /// <para>Minimizes the specified window and activates the next top-level window in the <i>Z</i> order.</para>
        /// </summary>
        SW_MINIMIZE = 0x00000006,
        /// <summary>
        /// <para>Activates and displays the window. If the window is minimized or maximized, the system restores it to its original size and position. An application should specify this flag when restoring a minimized window.</para>
        /// </summary>
        SW_RESTORE = 0x00000009,
        /// <summary>
        /// <para>Activates the window and displays it in its current size and position.</para>
        /// </summary>
        SW_SHOW = 0x00000005,
        /// <summary>
        /// <para>Sets the show state based on the <i>SW_</i>* value specified in the <c>STARTUPINFO</c> structure passed to the <c>CreateProcess</c> function by the program that started the application.</para>
        /// </summary>
        SW_SHOWDEFAULT = 0x0000000A,
        /// <summary>
        /// <para>Activates the window and displays it as a maximized window.</para>
        /// </summary>
        SW_SHOWMAXIMIZED = 0x00000003,
        /// <summary>
        /// <para>Activates the window and displays it as a minimized window.</para>
        /// </summary>
        SW_SHOWMINIMIZED = 0x00000002,
        /// <summary>
        /// <para>Displays the window as a minimized window. This value is similar to <c>SW_SHOWMINIMIZED</c>, except the window is not activated.</para>
        /// </summary>
        SW_SHOWMINNOACTIVE = 0x00000007,
        /// <summary>
        /// <para>Displays the window in its current size and position. This value is similar to <c>SW_SHOW</c>, except that the window is not activated.</para>
        /// </summary>
        SW_SHOWNA = 0x00000008,
        /// <summary>
        /// <para>Displays a window in its most recent size and position. This value is similar to the <c>SW_SHOWNORMAL</c>, except that the window is not activated.</para>
        /// </summary>
        SW_SHOWNOACTIVATE = 0x00000004,
        /// <summary>
        /// <para>Activates and displays a window. If the window is minimized or maximized, the system restores it to its original size and position. An application should specify this flag when displaying the window for the first time.</para>
        /// </summary>
        SW_SHOWNORMAL = 0x00000001,
        /// <summary>
        /// <para>Activates and displays a window. If the window is minimized or maximized, the system restores it to its original size and position. An application should specify this flag when displaying the window for the first time.</para>
        /// </summary>
        SW_NORMAL = 0x00000001,
        /// <summary>
        /// <para>The window's owner window is being minimized.</para>
        /// </summary>
        SW_PARENTCLOSING = 0x00000001,
        /// <summary>
        /// <para>The window is being covered by another window that has been maximized.</para>
        /// </summary>
        SW_OTHERZOOM = 0x00000002,
        /// <summary>
        /// <para>The window's owner window is being restored.</para>
        /// </summary>
        SW_PARENTOPENING = 0x00000003,
        /// <summary>
        /// <para>The window is being uncovered because a maximized window was restored or minimized.</para>
        /// </summary>
        SW_OTHERUNZOOM = 0x00000004,
        /// <summary>
        /// <para>Scroll all of the children of the window that intersect the update region.</para>
        /// </summary>
        SW_SCROLLCHILDREN = 0x00000001,
        /// <summary>
        /// <para>Invalidate all iconic children of the window and causes any iconic children to be redrawn at the next <c>WM_PAINTICON</c> message.</para>
        /// </summary>
        SW_INVALIDATE = 0x00000002,
        /// <summary>
        /// <para>Erase the newly invalidated region or portion of the window if <c>SW_INVALIDATE</c> is also set.</para>
        /// </summary>
        SW_ERASE = 0x00000004,
        /// <summary>
        /// <para>Smoothly scroll the animation.</para>
        /// </summary>
        SW_SMOOTHSCROLL = 0x00000010,
        /// <summary>
        /// <para>The highest show command value.</para>
        /// </summary>
        SW_MAX = 0x0000000B,
    }
}
