using System;
using System.Collections.Generic;

namespace ZenroRio.UIComponents
{
    /// <summary>
    /// Listens for the start and end of moving or resizing a window and publishes events for them.
    /// </summary>
    internal sealed class WindowsMovementMonitor : IDisposable
    {
        /// <summary>
        /// The callback is static and receives only the native hook handle, so this table maps each
        /// hook handle back to its monitor.
        /// </summary>
        private static Dictionary<IntPtr, WindowsMovementMonitor> LookupTable = new Dictionary<IntPtr, WindowsMovementMonitor>();

        private NativeMethods.SafeWinEventHookHandle _hookHandle;
        private IntPtr _handle;
        /// <summary>
        /// Kept in a field so the delegate stays reachable while the native hook holds a pointer to
        /// it.
        /// </summary>
        private NativeMethods.WinEventDelegate _moveSizeStartEndCallbackDelgate = MoveSizeStartEndCallback;

        public WindowsMovementMonitor()
        {
        }

        public event EventHandler ResizeBegin;
        public event EventHandler ResizeEnd;

        public void StartMonitoring(IntPtr handle)
        {
            // Calling StartMonitoring again drops the previous hook before installing a new one.
            if (_hookHandle != null && !_hookHandle.IsInvalid)
            {
                StopMonitoring();
            }

            uint threadId = NativeMethods.GetCurrentThreadId();
            // The hook is limited to the calling thread, and that thread must pump messages for
            // out-of-context callbacks to arrive. It sees every window of the thread, so the
            // callback keeps only the events of the monitored handle.
            _handle = handle;
            _hookHandle = new NativeMethods.SafeWinEventHookHandle(
                NativeMethods.SetWinEventHook(NativeMethods.WinEventType.EVENT_SYSTEM_MOVESIZESTART,
                        NativeMethods.WinEventType.EVENT_SYSTEM_MOVESIZEEND, IntPtr.Zero,
                        _moveSizeStartEndCallbackDelgate, 0, threadId, NativeMethods.WinEventHookFlags.WINEVENT_OUTOFCONTEXT));
            // The monitor is registered under the raw handle value that Windows later passes to
            // the callback as hWinEventHook.
            LookupTable[_hookHandle.DangerousGetHandle()] = this;
        }

        public void StopMonitoring()
        {
            if (_hookHandle != null)
            {
                LookupTable.Remove(_hookHandle.DangerousGetHandle());
            }
            _hookHandle?.Dispose();
        }

        private static void MoveSizeStartEndCallback(IntPtr hWinEventHook, NativeMethods.WinEventType eventType,
            IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime)
        {
            // A hook handle that StopMonitoring has already removed gives no monitor.
            LookupTable.TryGetValue(hWinEventHook, out WindowsMovementMonitor monitor);
            if (monitor != null && hwnd != monitor._handle)
            {
                return;
            }

            switch (eventType)
            {
                case NativeMethods.WinEventType.EVENT_SYSTEM_MOVESIZESTART:
                    if (monitor != null)
                    {
                        monitor.ResizeBegin?.Invoke(monitor, new EventArgs());
                    }
                    break;

                case NativeMethods.WinEventType.EVENT_SYSTEM_MOVESIZEEND:
                    if (monitor != null)
                    {
                        monitor.ResizeEnd?.Invoke(monitor, new EventArgs());
                    }
                    break;
            }
        }

        #region IDisposable Support
        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    StopMonitoring();
                }
                disposedValue = true;
            }
        }

        ~WindowsMovementMonitor()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        private bool disposedValue;
    }
}
