/*
 * Wraps native window calls on a process's main window handle. Most queries read the last Win32
 * error straight after the call, and a nonzero value becomes an error response naming the native
 * function. The positioning helpers hand back raw handles or error codes instead. A batch move
 * runs as BeginDeferWindowPos, then DeferWindowPos once per window, passing each returned handle
 * on, then EndDeferWindowPos. SetWindow is a static single move that needs no instance.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;
// ReSharper disable InconsistentNaming

namespace GalnoDex.NWI.Provider.Lib
{
    public class Win32 : IWin32
    {
        /// <summary>
        /// Moves and sizes the window to the saved bounds and shows it. SWP_NOZORDER makes the zero
        /// insert-after handle ignored, so the window keeps its place in the Z order. Bounds.Value
        /// must be set.
        /// </summary>
        public static void SetWindow(IntPtr hwnd, ApplicationMetadata windowMetadata)
        {
            PInvoke.SetWindowPos(new HWND(hwnd),
                new HWND(IntPtr.Zero),
                windowMetadata.Bounds.Value.X,
                windowMetadata.Bounds.Value.Y,
                windowMetadata.Bounds.Value.Width,
                windowMetadata.Bounds.Value.Height,
                SET_WINDOW_POS_FLAGS.SWP_NOZORDER | SET_WINDOW_POS_FLAGS.SWP_SHOWWINDOW);
        }

        public ApiResponse<WindowBounds> GetWindowBounds(IProcess process)
        {
            try
            {
                PInvoke.GetWindowRect(new HWND(process.MainWindowHandle), out var lpRect);

                var error = Marshal.GetLastWin32Error();
                if (error != 0)
                {
                    return ApiResponse<WindowBounds>.GenerateErrorResponse(error, null, "GetWindowRect", "", new ApplicationMetadata(process));
                }


                // The native rectangle holds edges; here they become a position and a size. Left
                // 100 and right 900 give X 100 and Width 800.
                return new ApiResponse<WindowBounds>
                {
                    Value = new WindowBounds()
                    {
                        X = lpRect.left,
                        Y = lpRect.top,
                        Width = lpRect.right - lpRect.left,
                        Height = lpRect.bottom - lpRect.top
                    }
                };
            }
            catch (Exception e)
            {
                string message = $"An unhandled exception occurred while getting the bounds for {process.MainModule.FileName}";
                return ApiResponse<WindowBounds>.GenerateErrorResponse(null, e, "", message, null);
            }
        }

        /// <summary>
        /// Returns an error response when GetWindowLong leaves a nonzero last error, and False
        /// otherwise.
        /// </summary>
        public ApiResponse<bool> IsWindowAlwaysOnTop(IProcess process)
        {
            PInvoke.GetWindowLong(new HWND(process.MainWindowHandle), WINDOW_LONG_PTR_INDEX.GWL_EXSTYLE);
            var error = Marshal.GetLastWin32Error();
            if (error != 0)
            {
                return ApiResponse<bool>.GenerateErrorResponse(error, null, "GetWindowLong", "", new ApplicationMetadata(process));
            }

            return ApiResponse<bool>.False;
        }

        public ApiResponse<bool> IsApplicationFocused(IProcess process)
        {
            return ApiResponse<bool>.False;
        }

        public ApiResponse<bool> IsProcessWindowVisible(IProcess process)
        {
            // The visibility result is stored before the error check, but a nonzero last error
            // replaces it with an error response.
            var response = new ApiResponse<bool>();
            response.Value = PInvoke.IsWindowVisible(new HWND(process.MainWindowHandle));

            var lastError = Marshal.GetLastWin32Error();
            if (lastError != 0)
            {
                return ApiResponse<bool>.GenerateErrorResponse(lastError, null, "IsWindowVisible", "", new ApplicationMetadata(process));
            }

            return response;
        }

        public ApiResponse<bool> CheckApplicationState(IProcess process, IWin32.ApplicationWindowState stateToCheck)
        {
            ApiResponse<bool> response = new ApiResponse<bool>();
            // GetWindowPlacement needs length set to the structure's size before the call.
            var placement = new WINDOWPLACEMENT { length = (uint)Marshal.SizeOf<WINDOWPLACEMENT>() };
            PInvoke.GetWindowPlacement(new HWND(process.MainWindowHandle), ref placement);
            var lastError = Marshal.GetLastWin32Error();
            if (lastError != 0)
            {
                return ApiResponse<bool>.GenerateErrorResponse(lastError, null, "GetWindowPlacement", "", new ApplicationMetadata(process));
            }

            // Both sides are compared as ints. A maximized window has showCmd 3, so checking
            // Maximized gives true. A restored window's showCmd is 1, so it matches neither state.
            response.Value = (int)stateToCheck == (int)placement.showCmd;
            return response;
        }

        /// <summary>
        /// Minimized is checked before Maximized, so an item flagged as both is minimized; an item
        /// flagged as neither is restored. The return value is the last Win32 error code.
        /// </summary>
        public int SetWindowState(RestoreItem item)
        {
            int windowShowType;

            if (item.ApplicationMetadata.Minimized.Value)
            {
                windowShowType = (int)IWin32.ApplicationWindowState.Minimized;
            }
            else if (item.ApplicationMetadata.Maximized.Value)
            {
                windowShowType = (int)IWin32.ApplicationWindowState.Maximized;
            }
            else
            {
                windowShowType = (int)SHOW_WINDOW_CMD.SW_RESTORE;
            }

            PInvoke.ShowWindow(new HWND(item.Process.MainWindowHandle), (SHOW_WINDOW_CMD)windowShowType);

            return Marshal.GetLastWin32Error();
        }

        /// <summary>
        /// The int flags are cast to the native positioning flags. The error code is read right
        /// after the call, before any other native call can change it.
        /// </summary>
        public IntPtr DeferWindowPos(IntPtr hdwp, IntPtr windowHandle, IntPtr insertAfter, int x, int y, int width, int height, int flags, out int errorCode)
        {
            var response = PInvoke.DeferWindowPos(hdwp, new HWND(windowHandle), new HWND(insertAfter), x, y,
                width, height, (SET_WINDOW_POS_FLAGS)flags);

            errorCode = Marshal.GetLastWin32Error();

            return response;
        }

        /// <summary>
        /// The count sets how many window positions the batch makes room for at first; the returned
        /// handle starts the DeferWindowPos chain.
        /// </summary>
        public IntPtr BeginDeferWindowPos(int count)
        {
            return PInvoke.BeginDeferWindowPos(count);
        }

        /// <summary>
        /// Applies every position queued on the handle chain.
        /// </summary>
        public void EndDeferWindowPos(nint hdwp)
        {
            PInvoke.EndDeferWindowPos(hdwp);
        }

        /// <summary>
        /// The edges are returned as they come, not as a size, along with the last Win32 error
        /// code.
        /// </summary>
        public int GetWindowRect(nint handle, out int left, out int top, out int right, out int bottom)
        {
            PInvoke.GetWindowRect(new HWND(handle), out var rect);
            left = rect.left;
            top = rect.top;
            bottom = rect.bottom;
            right = rect.right;

            return Marshal.GetLastWin32Error();
        }
    }
}
