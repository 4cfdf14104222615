using System;
using System.Collections.Concurrent;

namespace ZenroRio.UIComponents
{
    /// <summary>
    /// Listens for specified Windows events (currently FOCUS and MENU for native menu behavior) 
    /// and publishes event for UI components that may be lisenting.
    /// </summary>
    internal class WindowsEventMonitor : IDisposable
    {
        private uint _mainThreadId;
        private NativeMethods.SafeWinEventHookHandle _focusHookHandle;
        private NativeMethods.SafeWinEventHookHandle _menuHookHandle;
        /// <summary>
        /// The delegate is kept in a field so the garbage collector cannot reclaim it while both
        /// native hooks still point to it.
        /// </summary>
        private NativeMethods.WinEventDelegate _winEventCallback;

        public WindowsEventMonitor()
        {
            //We want to watch two different event kinds (so we can isolate our own UI) but they need to be
            //two separate hooks because Windows can't lump them all into one range. 
            // EVENT_OBJECT_FOCUS
            // EVENT_SYSTEM_MENUSTART.. EVENT_SYSTEM_MENUPOPUPEND
            _winEventCallback = this.WinEventCallback;
            // With WINEVENT_OUTOFCONTEXT, callbacks arrive on the thread that set the hook, so the
            // constructing thread must pump messages.
            _mainThreadId = NativeMethods.GetCurrentThreadId();
            // Process and thread are both 0, so focus changes are reported from every process and
            // thread on the desktop.
            _focusHookHandle = new NativeMethods.SafeWinEventHookHandle(
                NativeMethods.SetWinEventHook(NativeMethods.WinEventType.EVENT_OBJECT_FOCUS,
                        NativeMethods.WinEventType.EVENT_OBJECT_FOCUS, IntPtr.Zero,
                        _winEventCallback, 0, 0, NativeMethods.WinEventHookFlags.WINEVENT_OUTOFCONTEXT));

            // This hook passes the captured thread id, so menu events come only from the
            // constructing thread. The four menu events form one contiguous range.
            _menuHookHandle = new NativeMethods.SafeWinEventHookHandle(
                NativeMethods.SetWinEventHook(NativeMethods.WinEventType.EVENT_SYSTEM_MENUSTART,
                        NativeMethods.WinEventType.EVENT_SYSTEM_MENUPOPUPEND, IntPtr.Zero,
                        _winEventCallback, 0, _mainThreadId, NativeMethods.WinEventHookFlags.WINEVENT_OUTOFCONTEXT));
        }

        private void WinEventCallback(IntPtr hWinEventHook, NativeMethods.WinEventType eventType,
            IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime)
        {
            switch(eventType)
            {
                case NativeMethods.WinEventType.EVENT_OBJECT_FOCUS:
                    FocusChanged?.Invoke(this, new EventArgs());
                    break;

                case NativeMethods.WinEventType.EVENT_SYSTEM_MENUSTART:
                case NativeMethods.WinEventType.EVENT_SYSTEM_MENUEND:
                case NativeMethods.WinEventType.EVENT_SYSTEM_MENUPOPUPSTART:
                case NativeMethods.WinEventType.EVENT_SYSTEM_MENUPOPUPEND:
                    // The cast keeps the numeric value, so WindowsEventType must use the same
                    // numbers as the four WinEventType menu values.
                    MenuEvent?.Invoke(this, new WindowsEventEventArgs((WindowsEventType)eventType));
                    break;
            }
        }

        #region IDisposable Support
        /// <summary>
        /// The hook handles are released only on explicit Dispose. The finalizer path leaves them
        /// to their own SafeHandle finalization.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _focusHookHandle.Dispose();
                    _menuHookHandle.Dispose();
                }
                disposedValue = true;
            }
        }

        ~WindowsEventMonitor()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        public event EventHandler FocusChanged;
        public event EventHandler<WindowsEventEventArgs> MenuEvent;

        private bool disposedValue;
    }

    /// <summary>
    /// Event Args used for the EventMonitor type of characteristics
    /// </summary>
    internal class WindowsEventEventArgs : EventArgs
    {
        public WindowsEventType EventType { get; protected set; }

        public WindowsEventEventArgs(WindowsEventType eventType)
        {
            this.EventType = eventType;
        }
    }
}
