using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Galnodex.UIComponents;
using ZenroRio;
using Application = ZenroRio.Application;

namespace Galnodex.WinForm
{
    /// <summary>
    /// Hosts a runtime window inside this control: the window becomes a child of the control and,
    /// while AutoScale is true, is kept sized to the control's client area.
    /// </summary>
    public class EmbeddedView : UserControl, IEmbeddedView
    {
        /// <summary>
        /// The thread that called Initialize; Ready, ForceClosed and NavigationRejected are raised
        /// there.
        /// </summary>
        private SynchronizationContext _context;
        private IntPtr _windowHandle;
        private volatile bool _closed;
        private bool _ownsApplication;
        private bool _ownsWindow;
        private bool _autoScale = true;

        public Window GalnodexWindow { get; private set; }

        public Application GalnodexApplication { get; private set; }

        public Runtime GalnodexRuntime { get; private set; }

        public bool IsReady { get; private set; }

        /// <summary>
        /// True (the default) keeps the embedded window sized to the control.
        /// </summary>
        public bool AutoScale
        {
            get => _autoScale;
            set
            {
                _autoScale = value;
                FitWindow();
            }
        }

        [Obsolete("This property has been deprecated. Please use the Ready event instead.")]
        public EventHandler OnReady { get; set; }

        [Obsolete("This property has been deprecated. Please use the ForceClosed event instead.")]
        public EventHandler OnForcedClosed { get; set; }

        [Obsolete("This property has been deprecated. Please use the NavigationRejected event instead.")]
        public EventHandler OnNavigationRejected { get; set; }

        public event EventHandler Ready;

        public event EventHandler ForceClosed;

        public event EventHandler<WindowNavigationRejectedEventArgs> NavigationRejected;

        /// <summary>
        /// Connects the runtime, creates and runs the application and embeds its main window.
        /// </summary>
        public void Initialize(RuntimeOptions runtimeOptions, ApplicationOptions applicationOptions)
        {
            Begin(runtimeOptions, runtime =>
            {
                var created = new TaskCompletionSource<bool>();
                Application application = new Application(applicationOptions, runtime, ack => created.SetResult(true), null);
                GalnodexApplication = application;
                _ownsApplication = true;

                // The main window is named after the application's uuid.
                created.Task.ContinueWith(t => application.Start(ack => Embed(application.WrapWindow(application.Uuid)), null));
            });
        }

        /// <summary>
        /// Embeds an existing window.
        /// </summary>
        public void Initialize(RuntimeOptions runtimeOptions, Window window)
        {
            Begin(runtimeOptions, runtime =>
            {
                GalnodexApplication = runtime.WrapApplication(window.Uuid);
                Embed(window);
            });
        }

        /// <summary>
        /// Creates a window in the application and embeds it.
        /// </summary>
        public void Initialize(RuntimeOptions runtimeOptions, Application application, WindowOptions windowOptions)
        {
            Begin(runtimeOptions, runtime =>
            {
                GalnodexApplication = application;
                _ownsWindow = true;
                application.CreateChildWindowAsync(windowOptions).ContinueWith(t => Embed(t.Result), TaskContinuationOptions.OnlyOnRanToCompletion);
            });
        }

        /// <summary>
        /// Closes the application or window this control created (a window given to Initialize is
        /// left open). Does nothing before Initialize.
        /// </summary>
        public void Close()
        {
            _closed = true;
            IsReady = false;

            Window window = GalnodexWindow;
            if (window != null)
            {
                window.Closed -= Window_Closed;
                window.NavigationRejected -= Window_NavigationRejected;
            }

            if (_ownsApplication)
            {
                GalnodexApplication?.CloseAsync();
            }
            else if (_ownsWindow)
            {
                window?.CloseAsync();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            FitWindow();
        }

        private void Begin(RuntimeOptions runtimeOptions, Action<Runtime> start)
        {
            _context = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();
            _closed = false;
            _ownsApplication = false;
            _ownsWindow = false;

            Runtime runtime = Runtime.GetRuntimeInstance(runtimeOptions);
            GalnodexRuntime = runtime;

            // start never runs on the control's thread: reading the window's handle waits for the
            // runtime's reply.
            if (runtime.IsConnected)
            {
                Task.Run(() => start(runtime));
            }
            else
            {
                runtime.Connect(() =>
                {
                    if (!_closed)
                    {
                        start(runtime);
                    }
                });
            }
        }

        /// <summary>
        /// Runs off the control's thread: the handle is read here, the parenting on the control's
        /// thread once the control has a handle.
        /// </summary>
        private void Embed(Window window)
        {
            if (_closed)
            {
                return;
            }

            GalnodexWindow = window;
            IntPtr handle = window.Handle;

            window.Closed += Window_Closed;
            window.NavigationRejected += Window_NavigationRejected;

            _context.Post(_ =>
            {
                if (_closed)
                {
                    return;
                }

                if (IsHandleCreated)
                {
                    Attach(handle);
                }
                else
                {
                    EventHandler created = null;
                    created = (s, e) =>
                    {
                        HandleCreated -= created;
                        Attach(handle);
                    };
                    HandleCreated += created;
                }
            }, null);
        }

        private void Attach(IntPtr handle)
        {
            if (_closed)
            {
                return;
            }

            _windowHandle = handle;
            NativeMethods.SetParent(handle, Handle);
            IsReady = true;
            FitWindow();

            Ready?.Invoke(this, EventArgs.Empty);
#pragma warning disable CS0618
            OnReady?.Invoke(this, EventArgs.Empty);
#pragma warning restore CS0618
        }

        private void FitWindow()
        {
            if (IsReady && _autoScale)
            {
                NativeMethods.MoveWindow(_windowHandle, 0, 0, ClientSize.Width, ClientSize.Height, true);
            }
        }

        private void Window_Closed(object sender, WindowEventArgs e)
        {
            _context.Post(_ =>
            {
                if (_closed)
                {
                    return;
                }

                _closed = true;
                IsReady = false;
                ForceClosed?.Invoke(this, EventArgs.Empty);
#pragma warning disable CS0618
                OnForcedClosed?.Invoke(this, EventArgs.Empty);
#pragma warning restore CS0618
            }, null);
        }

        private void Window_NavigationRejected(object sender, WindowNavigationRejectedEventArgs e)
        {
            _context.Post(_ =>
            {
                NavigationRejected?.Invoke(this, e);
#pragma warning disable CS0618
                OnNavigationRejected?.Invoke(this, e);
#pragma warning restore CS0618
            }, null);
        }
    }
}
