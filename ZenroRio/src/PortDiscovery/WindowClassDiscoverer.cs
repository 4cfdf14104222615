using System;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Newtonsoft.Json;

using ZenroRio.Api;
using ZenroRio.Logging;

namespace ZenroRio.PortDiscovery
{
    /// <summary>
    /// Discovers an existing GalnoDex runtime process and extracts the connection info from it.
    /// </summary>
    /// <remarks>
    /// We use the Window Messaging system to communicate with the GalnoDex runtime. 
    /// We create a hidden .NET window with a known Window class, then ask the runtime to send info about itself through that window.
    /// This avoids some of the chicken-and-egg problems that can arise with other Interprocess Communication methods.
    /// </remarks>
    class WindowClassDiscoverer : IPortDiscoverer
    {
        /// <summary>
        /// Carries the text of one WM_COPYDATA message.
        /// </summary>
        class CopyDataReceivedEventArgs : EventArgs
        {
            public String Data { get; set; }
        }

        /// <summary>
        /// A hidden window with a fixed class name, run on its own background thread, which the
        /// runtime finds and sends WM_COPYDATA to.
        /// </summary>
        class GalnodexAdapterWindow : IDisposable
        {
            private const String WindowClassName = "GALNODEX_ADAPTER_WINDOW";
            private const Int32 WatchdogTimerTimeout = 100;
            /// <summary>
            /// WM_TIMER messages from this timer carry this id in wParam.
            /// </summary>
            private static readonly IntPtr WatchdogTimerId = new IntPtr(1);
            #pragma warning disable CA1810 // Initializing all fields will serve no purpose
            /// <summary>
            /// The window class is registered once per process, and every instance shares the
            /// static WndProc.
            /// </summary>
            static GalnodexAdapterWindow() {
                WindowClass = NativeMethods.WNDCLASSEX.Build();
                WindowClass.lpszClassName = WindowClassName;
                WindowClass.lpfnWndProc = WndProc;
                NativeMethods.RegisterClassEx(ref WindowClass);
            }
            #pragma warning restore CA1810

            private Thread _windowMessageLoopThread;
            private Boolean _disposed;
            private static NativeMethods.WNDCLASSEX WindowClass;

            /// <summary>
            /// Keyed by the message-loop thread, because a window procedure runs on the thread that
            /// created the window. Weak keys keep entries from holding threads alive.
            /// </summary>
            private static ConditionalWeakTable<Thread, GalnodexAdapterWindow> Instances = new ConditionalWeakTable<Thread, GalnodexAdapterWindow>();

            public GalnodexAdapterWindow() {
                _windowMessageLoopThread = new Thread(this.MainThread) { IsBackground = true };
            }

            public event EventHandler<CopyDataReceivedEventArgs> CopyDataReceived;
 
            public Boolean IsDisposed { get { return _disposed; } }
            public IntPtr Handle { get; protected set; }

            /// <summary>
            /// Show is meant to be called once. A second call either throws here or fails in
            /// Thread.Start.
            /// </summary>
            public void Show() {
                if (_windowMessageLoopThread.ThreadState == ThreadState.Running) {
                    throw new ThreadStateException("The GalnodexAdapaterWindow MainThread is already running.");
                }
                _windowMessageLoopThread.Start();
            }

            //We have to use a static method and a register of instances, because the method may get garbage collected, and the unmanaged code will crash due to access violations.
            private static IntPtr WndProc(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam) {
                try {
                    // The WM_COPYDATA payload is read as a null-terminated UTF-16 string.
                    if (msg == (UInt32)NativeMethods.WindowMessages.COPYDATA) {
                        String data = Marshal.PtrToStringUni(NativeMethods.IntPtrToCopyDataStruct(lParam).lpData);

                        if (Instances.TryGetValue(Thread.CurrentThread, out GalnodexAdapterWindow thisInstance)) {
                            thisInstance.OnCopyDataReceived(data);
                        }
                    }
                } catch (Exception e) {
                    // Exceptions must not escape into native code, so they are logged and the
                    // message still goes to DefWindowProc.
                    Logger.Info("WindowClassDiscoverer WndProc encountered an exception: " + e.Message);
                }

                return NativeMethods.DefWindowProc(hWnd, msg, wParam, lParam);
            }

            private void MainThread() {
                // A zero-size popup with no parent, never shown. It exists only to receive
                // messages.
                Handle = NativeMethods.CreateWindowEx(NativeMethods.WindowStylesEx.WS_EX_LEFT, WindowClassName, WindowClassName,
                        NativeMethods.WindowStyles.WS_POPUP, 0, 0, 0, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);

                MSG msg = new MSG();
                NativeMethods.CHANGEFILTERSTRUCT changeFilterStruct = NativeMethods.CHANGEFILTERSTRUCT.Build();
                // This lets WM_COPYDATA through the message filter, so a process at a different
                // integrity level can still send it.
                NativeMethods.ChangeWindowMessageFilterEx(Handle, (uint)NativeMethods.WindowMessages.COPYDATA, 
                    NativeMethods.MessageFilterAction.MSGFLT_ALLOW, ref changeFilterStruct);

                // The instance is registered before the loop starts, so dispatched messages find
                // it.
                Instances.Add(Thread.CurrentThread, this);
                // The 50 ms timer wakes GetMessage regularly so the loop can notice _disposed.
                // With a window handle given, SetTimer returns the timer id.
                IntPtr watchdogTimer = NativeMethods.SetTimer(Handle, WatchdogTimerId, 50, IntPtr.Zero);

                while(true) {
                    // GetMessage returns 0 on WM_QUIT and -1 on error. On error, nothing is
                    // dispatched and the loop continues.
                    int retVal = NativeMethods.GetMessage(out msg, Handle, 0, 0);

                    //SPECIAL: The WM_Timer (m == 0x0113) events are posted by us to trigger this func. (when wParam matches our Watchdog)
                    //No user action should post a WM_Timer with our magic wParam
                    if (retVal == 0 || _disposed) {
                        //Hit the WM_Quit message.
                        break;
                    } else if (msg.message == 0x0113 /*WM_TIMER*/ && msg.wParam == watchdogTimer) {
                        // Watchdog ticks are never dispatched. They exist only to re-check
                        // _disposed.
                        continue;
                    } else if (retVal > 0) {
                        NativeMethods.DispatchMessage(ref msg);
                    }
                };

                Logger.Trace("WindowClassDiscoverer.MainThread Exit");
            }

            /// <summary>
            /// Once the window is disposed, data is dropped.
            /// </summary>
            private void OnCopyDataReceived(String data) {
                if (!IsDisposed) {
                    CopyDataReceived?.Invoke(this, new CopyDataReceivedEventArgs{ Data = data });
                }
            }

            #region IDisposable Support
            protected virtual void Dispose(Boolean disposing)
            {
                if (!_disposed)
                {
                    // Removing the entry stops WndProc from forwarding data. The loop thread exits
                    // on its next message, at the latest the next timer tick.
                    Instances.Remove(_windowMessageLoopThread);
                    _windowMessageLoopThread = null;

                    _disposed = true;
                }
            }

            ~GalnodexAdapterWindow()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            #endregion
        }

        private static readonly Logger Logger = LogManager.GetCurrentLogger();

        private RuntimeOptions _runtimeOptions;

        public event EventHandler<RuntimeDiscoveredEventArgs> RuntimeDiscovered;

        public string RuntimeArguments {
            // The runtime finds the window by its class name, so no launch arguments are needed.
            get { return String.Empty; }
        }

        public WindowClassDiscoverer(RuntimeOptions runtimeOptions) {
            _runtimeOptions = runtimeOptions;
        }

        /// <summary>
        /// Every call creates a new window and message thread.
        /// </summary>
        public void DiscoverRuntime() {
            var window = new GalnodexAdapterWindow();
            window.CopyDataReceived += Window_CopyDataReceived;
            window.Show();
        }

        private void Window_CopyDataReceived(object sender, CopyDataReceivedEventArgs e) {
            RuntimeDiscoveryPayload config = JsonConvert.DeserializeObject<RuntimeDiscoveryPayload>(e.Data);

            // Data for a different version or security realm is ignored, and the window keeps
            // listening for a matching runtime.
            if (config.RequestedVersion != _runtimeOptions.Version || config.SecurityRealm != _runtimeOptions.SecurityRealm) {
                //Mismatch, don't invoke the RuntimeDiscovered event
                return;
            }

            (sender as GalnodexAdapterWindow).Dispose();
            // The window is disposed first, so later copies are dropped. The event is raised on
            // the thread pool so handlers do not block the window's message thread.
            ThreadPool.QueueUserWorkItem((o) => {
                RuntimeDiscovered?.Invoke(this, new RuntimeDiscoveredEventArgs
                {
                    RuntimeDiscoveryPayload = config,
                    RequestedRuntimeOptions = _runtimeOptions
                });
            });
        }
    }
}
