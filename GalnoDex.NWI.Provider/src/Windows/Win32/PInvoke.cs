/*
 * Declares the user32 functions behind window capture, restore and monitor reads, plus kernel32
 * SetLastError for resetting the last error. Each function checked by error code has a private
 * import with a Native suffix and an internal wrapper under the plain name. The wrapper resets the
 * error to zero and then calls the import. The rest are imported directly.
 */
using System;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32
{
    /// <summary>
    /// <para>The user32 functions the provider calls. Each one records the thread's last error.</para>
    /// <para>
    /// Those whose caller reads Marshal.GetLastWin32Error afterwards clear the last error first: a user32
    /// function that succeeds leaves it as it was, so a stale code would mark the call as failed.
    /// </para>
    /// </summary>
    internal static unsafe class PInvoke
    {
        /// <summary>
        /// Private, and its own error is not captured. Only the wrappers below call it, with zero,
        /// right before their native call.
        /// </summary>
        [DllImport("KERNEL32.dll", ExactSpelling = true)]
        private static extern void SetLastError(uint dwErrCode);

        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern BOOL EnumWindows(WNDENUMPROC lpEnumFunc, LPARAM lParam);

        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern BOOL SetWindowPos(HWND hWnd, HWND hWndInsertAfter, int X, int Y, int cx, int cy, SET_WINDOW_POS_FLAGS uFlags);

        /// <summary>
        /// Returns IntPtr.Zero on failure. The count only sizes the initial structure.
        /// </summary>
        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern IntPtr BeginDeferWindowPos(int nNumWindows);

        /// <summary>
        /// Applies every deferred change at once and frees the handle.
        /// </summary>
        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern BOOL EndDeferWindowPos(IntPtr hWinPosInfo);

        /// <summary>
        /// Runs the callback once per monitor before returning.
        /// </summary>
        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern BOOL EnumDisplayMonitors(HDC hdc, RECT* lprcClip, MONITORENUMPROC lpfnEnum, LPARAM dwData);

        /// <summary>
        /// The wide-character entry point. The caller must set lpmi.cbSize.
        /// </summary>
        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true, EntryPoint = "GetMonitorInfoW")]
        internal static extern BOOL GetMonitorInfo(HMONITOR hMonitor, ref MONITORINFO lpmi);

        internal static BOOL GetWindowRect(HWND hWnd, out RECT lpRect)
        {
            SetLastError(0);
            return GetWindowRectNative(hWnd, out lpRect);
        }

        /// <summary>
        /// A zero result can be either a zero value or a failure, and only the reset last error
        /// tells them apart.
        /// </summary>
        internal static int GetWindowLong(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex)
        {
            SetLastError(0);
            return GetWindowLongNative(hWnd, nIndex);
        }

        internal static BOOL IsWindowVisible(HWND hWnd)
        {
            SetLastError(0);
            return IsWindowVisibleNative(hWnd);
        }

        internal static BOOL GetWindowPlacement(HWND hWnd, ref WINDOWPLACEMENT lpwndpl)
        {
            SetLastError(0);
            return GetWindowPlacementNative(hWnd, ref lpwndpl);
        }

        internal static BOOL ShowWindow(HWND hWnd, SHOW_WINDOW_CMD nCmdShow)
        {
            SetLastError(0);
            return ShowWindowNative(hWnd, nCmdShow);
        }

        /// <summary>
        /// Zero means failure. Otherwise the returned handle may differ from hWinPosInfo and must
        /// be used from then on.
        /// </summary>
        internal static IntPtr DeferWindowPos(IntPtr hWinPosInfo, HWND hWnd, HWND hWndInsertAfter, int x, int y, int cx, int cy, SET_WINDOW_POS_FLAGS uFlags)
        {
            SetLastError(0);
            return DeferWindowPosNative(hWinPosInfo, hWnd, hWndInsertAfter, x, y, cx, cy, uFlags);
        }

        /// <summary>
        /// The Native suffix frees the plain name for the wrapper, while EntryPoint keeps the
        /// user32 name.
        /// </summary>
        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true, EntryPoint = "GetWindowRect")]
        private static extern BOOL GetWindowRectNative(HWND hWnd, out RECT lpRect);

        /// <summary>
        /// GetWindowLongW reads a 32-bit window value at nIndex.
        /// </summary>
        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true, EntryPoint = "GetWindowLongW")]
        private static extern int GetWindowLongNative(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex);

        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true, EntryPoint = "IsWindowVisible")]
        private static extern BOOL IsWindowVisibleNative(HWND hWnd);

        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true, EntryPoint = "GetWindowPlacement")]
        private static extern BOOL GetWindowPlacementNative(HWND hWnd, ref WINDOWPLACEMENT lpwndpl);

        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true, EntryPoint = "ShowWindow")]
        private static extern BOOL ShowWindowNative(HWND hWnd, SHOW_WINDOW_CMD nCmdShow);

        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true, EntryPoint = "DeferWindowPos")]
        private static extern IntPtr DeferWindowPosNative(IntPtr hWinPosInfo, HWND hWnd, HWND hWndInsertAfter, int x, int y, int cx, int cy, SET_WINDOW_POS_FLAGS uFlags);
    }
}
