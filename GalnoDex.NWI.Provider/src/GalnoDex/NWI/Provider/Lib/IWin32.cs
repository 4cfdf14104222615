/*
 * Abstracts the native window queries and positioning calls made against a process's main window.
 * Queries return ApiResponse values; the positioning calls return raw handles or error codes.
 */
using System;
using Windows.Win32.UI.WindowsAndMessaging;

namespace GalnoDex.NWI.Provider.Lib
{
    public interface IWin32
    {

        /// <summary>
        /// The values are the native show commands (minimized 2, maximized 3). This lets one state
        /// be compared directly with a window placement's showCmd, or passed straight to
        /// ShowWindow.
        /// </summary>
        public enum ApplicationWindowState
        {
            Minimized = (int)SHOW_WINDOW_CMD.SW_SHOWMINIMIZED,
            Maximized = (int)SHOW_WINDOW_CMD.SW_SHOWMAXIMIZED,
        }

        ApiResponse<WindowBounds> GetWindowBounds(IProcess process);

        ApiResponse<bool> IsWindowAlwaysOnTop(IProcess process);

        ApiResponse<bool> IsApplicationFocused(IProcess process);

        ApiResponse<bool> IsProcessWindowVisible(IProcess process);

        ApiResponse<bool> CheckApplicationState(IProcess process, ApplicationWindowState stateToCheck);

        int SetWindowState(RestoreItem item);

        /// <summary>
        /// The returned handle must be passed to the next DeferWindowPos call or to
        /// EndDeferWindowPos.
        /// </summary>
        IntPtr DeferWindowPos(IntPtr hdwp, IntPtr windowHandle, IntPtr insertAfter, int x, int y, int width, int height, int flags, out int errorCode);

        IntPtr BeginDeferWindowPos(int count);

        void EndDeferWindowPos(nint hdwp);

        int GetWindowRect(nint handle, out int left, out int top, out int right, out int bottom);
    }
}
