/*
 * Wraps a hosted WinForm embedded view (embeddedView, inside embeddedViewHost) as a WPF control.
 * It forwards initialization, readiness, close and navigation events to that view and re-raises
 * its key and focus events as WPF routed events. When the hosted view signals Ready, or when this
 * control becomes visible, it hooks the owning window's Closed event and a movement monitor on
 * that window's handle. GalnodexWindow is then asked to recalibrate its position around each
 * resize. Off-screen rendering is handed to an OsrWindow that is created lazily, on the first
 * write to OffScreenRenderMode or OffScreenRenderInterval.
 */
using ZenroRio;
using ZenroRio.Logging;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Galnodex.UIComponents;
using ZenroRio.UIComponents;
using System.Drawing.Imaging;
using System.Windows.Threading;
using System.Windows.Controls;
using IWin32Window = System.Windows.Forms.IWin32Window;
using Window = System.Windows.Window;

namespace Galnodex.WPF
{
    /// <summary>
    /// Interaction logic for EmbeddedView.xaml
    /// </summary>
    public partial class EmbeddedView : IEmbeddedView, IDisposable
    {
        /// <summary>
        /// Shared by all instances; used only to trace failures while re-raising keyboard events.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentLogger();

        /// <summary>
        /// Watches the parent window's handle for resize begin and end. It is started in
        /// SetParentWindowEventHandlers, stopped in RemoveParentWindowEventHandlers and disposed in
        /// Dispose.
        /// </summary>
        private readonly WindowsMovementMonitor _moveMonitor;
        /// <summary>
        /// True between ResizeBegin and ResizeEnd; while set, both calibration helpers return
        /// without calling GalnodexWindow.
        /// </summary>
        private bool _parentWindowResizing = false;
        /// <summary>
        /// The window whose Closed event and monitor are currently hooked; it is not cleared when
        /// unhooking, so the remove helper can run against it again.
        /// </summary>
        private Window _parentWindow = null;
        /// <summary>
        /// No OSR window exists until a setter below reads Value; the factory then takes the owner
        /// window at that moment, and the OsrWindow constructor shows it.
        /// </summary>
        private readonly Lazy<OsrWindow> _osrWindow;

        public EmbeddedView()
        {
            // Must run first, because it sets up embeddedView, embeddedViewHost and
            // embeddedViewCanvas, which the lines below use.
            InitializeComponent();

            // Create a hidden window to be used for OSR content display.
            _osrWindow = new Lazy<OsrWindow>(() => new OsrWindow(embeddedViewHost, embeddedViewCanvas) { Owner = Window.GetWindow(this) });

            // window moved and resize monitoring 
            _moveMonitor = new WindowsMovementMonitor();

            // handlers for galnodex kick off
            embeddedView.Ready += GalnoDexEmbeddedView_Ready;

            // Set event handler for when the IsVisible property changes.
            // Allows for recalibration of position.
            IsVisibleChanged += EmbeddedView_IsVisibleChanged;
        }

        /// <summary>
        /// Gets or sets the off screen rendering mode. OSR is disabled by default.
        /// </summary>
        public OffScreenRenderMode OffScreenRenderMode
        {
            // Reading never creates the OSR window: until one exists, the mode reports None.
            get => _osrWindow.IsValueCreated ? _osrWindow.Value.OffScreenRenderMode : OffScreenRenderMode.None;
            // Writing forces the OSR window into existence, so even setting None creates and shows
            // the hidden window.
            set => _osrWindow.Value.OffScreenRenderMode = value;
        }

        public TimeSpan OffScreenRenderInterval
        {
            // Reports TimeSpan.Zero until the OSR window exists, although once created its timer
            // starts at about 16.7 ms; the setter creates the window like the mode setter does.
            get => _osrWindow.IsValueCreated ? _osrWindow.Value.OffScreenRenderInterval : TimeSpan.Zero;
            set => _osrWindow.Value.OffScreenRenderInterval = value;
        }

        #region event handlers  and helper functions

        /// <summary>
        /// set event handler for key down, key up, got focus, and lost focus for galnodex embedded view
        /// </summary>
        private void SetEventHandlers()
        {
            // remove and re-add
            RemoveEventHandlers();

            // add
            embeddedView.KeyDown += GalnoDexEmbeddedView_KeyDown;
            embeddedView.KeyUp += GalnoDexEmbeddedView_KeyUp;
            embeddedView.GotFocus += GalnoDexEmbeddedView_GotFocus;
            embeddedView.LostFocus += GalnoDexEmbeddedView_LostFocus;
        }

        /// <summary>
        /// Detaching a handler that is not attached has no effect, so this can run before any
        /// handler was added; SetEventHandlers uses it to avoid double subscriptions.
        /// </summary>
        private void RemoveEventHandlers()
        {
            // remove event handlers if added

            embeddedView.KeyDown -= GalnoDexEmbeddedView_KeyDown;
            embeddedView.KeyUp -= GalnoDexEmbeddedView_KeyUp;

            embeddedView.GotFocus -= GalnoDexEmbeddedView_GotFocus;
            embeddedView.LostFocus -= GalnoDexEmbeddedView_LostFocus;
        }

        private void SetParentWindowEventHandlers()
        {
            // Unhooks any previously tracked window first, since this runs both on Ready and on
            // each visibility change and the control may now sit in a different window.
            RemoveParentWindowEventHandlers();

            // Null when the control is not yet part of a window; then nothing is hooked.
            _parentWindow = Window.GetWindow(this);
            if (_parentWindow != null)
            {
                _parentWindow.Closed += GalnoDexEmbeddedView_ParentClosed;

                // These monitor handlers are detached again in RemoveParentWindowEventHandlers, so
                // each call here pairs with one there.
                _moveMonitor.ResizeBegin += MoveMonitor_ResizeBegin;
                _moveMonitor.ResizeEnd += MoveMonitor_ResizeEnd;

                // Start the monitor
                _moveMonitor.StartMonitoring(new WindowInteropHelper(_parentWindow).Handle);
            }
        }

        private void RemoveParentWindowEventHandlers()
        {
            if (_parentWindow != null)
            {
                // Stop the monitor
                _moveMonitor.StopMonitoring();

                // Monitoring is stopped before its handlers are detached, the reverse of the order
                // used when hooking.
                _moveMonitor.ResizeEnd -= MoveMonitor_ResizeEnd;
                _moveMonitor.ResizeBegin -= MoveMonitor_ResizeBegin;

                _parentWindow.Closed -= GalnoDexEmbeddedView_ParentClosed;
            }

        }

        private void BeginCalibratePosition()
        {
            // Skips while a resize is in progress; MoveMonitor_ResizeBegin therefore calls this
            // before it sets the flag.
            if (_parentWindowResizing)
            {
                return;
            }

            // GalnodexWindow can be null before the embedded view has been initialized.
            GalnodexWindow?.parentWindowMoveStartCalibration();
        }

        private void CalibratePosition()
        {
            // Also skipped during a resize; MoveMonitor_ResizeEnd clears the flag before calling
            // this, so the final position is applied once.
            if (_parentWindowResizing)
            {
                return;
            }

            GalnodexWindow?.parentWindowMovedCalibration();
        }

        private void RaiseKeyboardEvent(RoutedEvent routedEvent, int keyValue)
        {
            // Converts the WinForm virtual-key code to a WPF Key (for example 65 becomes Key.A)
            // and raises a key event with timestamp 0 from this control, so WPF handlers above it
            // see keys typed into the hosted view. Any exception is logged at trace level and
            // swallowed.
            try
            {
                // Convert the key value
                Key key = KeyInterop.KeyFromVirtualKey(keyValue);

                // Raise the event
                RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, PresentationSource.FromVisual(this), 0, key)
                {
                    RoutedEvent = routedEvent
                });
            }
            catch (Exception e)
            {
                Logger.Trace("Error raising the keyboard events");
                Logger.Trace(e);
            }
        }

        /// <summary>
        /// Does nothing until GalnodexWindow exists. Close calls this before closing the WinForm
        /// view, so key, focus and resize handlers are detached first.
        /// </summary>
        private void Reset()
        {
            if (GalnodexWindow == null)
            {
                return;
            }

            RemoveEventHandlers();

            if (_parentWindow != null)
            {
                RemoveParentWindowEventHandlers();
            }
        }

        /// <summary>
        /// Paint-related window messages to the host are swallowed until ResumePainting is called.
        /// </summary>
        protected void SuspendPainting()
        {
            embeddedViewHost.SuspendPainting();
        }

        protected void ResumePainting()
        {
            embeddedViewHost.ResumePainting();
        }
        #endregion  

        #region IEmbeddedView implementations

        /// <summary>
        /// Each IEmbeddedView member below forwards straight to the hosted WinForm view.
        /// </summary>
        public bool AutoScale { get => embeddedView.AutoScale; set => embeddedView.AutoScale = value; }

        public bool IsReady => embeddedView.IsReady;

        public Desktop.Window GalnodexWindow => embeddedView.GalnodexWindow;

        public Desktop.Application GalnodexApplication => embeddedView.GalnodexApplication;

        public Desktop.Runtime GalnodexRuntime => embeddedView.GalnodexRuntime;

        /// <summary>
        /// All three overloads pass their arguments through unchanged; no hooks are attached here,
        /// they wait for the Ready event handled below.
        /// </summary>
        public void Initialize(RuntimeOptions runtimeOptions, ApplicationOptions appOptions)
        {
            embeddedView.Initialize(runtimeOptions, appOptions);
        }

        public void Initialize(RuntimeOptions runtimeOptions, Desktop.Window window)
        {
            embeddedView.Initialize(runtimeOptions, window);
        }

        public void Initialize(RuntimeOptions runtimeOptions, Desktop.Application application, WindowOptions windowOptions)
        {
            embeddedView.Initialize(runtimeOptions, application, windowOptions);
        }

        public void Close()
        {
            // Hooks are detached first, so no key, focus or resize callback reaches a view that is
            // closing.
            Reset();
            embeddedView.Close();
            // Checked so that closing does not create and show a new OSR window just to close it.
            if (_osrWindow.IsValueCreated)
            {
                _osrWindow.Value.Close();
            }
        }

        [Obsolete("This property has been deprecated. Please use the Ready event instead.")]
        public EventHandler OnReady { get => embeddedView.OnReady; set => embeddedView.OnReady = value; }
        /// <summary>
        /// Subscribers are added to the hosted view's own event, not stored here; the two events
        /// below work the same way.
        /// </summary>
        public event EventHandler Ready
        { 
            add => embeddedView.Ready += value;
            remove => embeddedView.Ready -= value;
        }

        [Obsolete("This property has been deprecated. Please use the ForceClosed event instead.")]
        public EventHandler OnForcedClosed { get => embeddedView.OnForcedClosed; set => embeddedView.OnForcedClosed = value; }
        public event EventHandler ForceClosed
        {
            add => embeddedView.ForceClosed += value;
            remove => embeddedView.ForceClosed -= value;
        }

        [Obsolete("This property has been deprecated. Please use the NavigationRejected event instead.")]
        public EventHandler OnNavigationRejected { get => embeddedView.OnNavigationRejected; set => embeddedView.OnNavigationRejected = value; }
        public event EventHandler<WindowNavigationRejectedEventArgs> NavigationRejected
        {
            add => embeddedView.NavigationRejected += value;
            remove => embeddedView.NavigationRejected -= value;
        }
        #endregion

        #region Event Handlers

        private void EmbeddedView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible is handled: the window may have changed while hidden, so
            // hooks are rebuilt and the position recalibrated.
            if (IsVisible)
            {
                SetParentWindowEventHandlers();
                CalibratePosition();
            }
        }

        private void MoveMonitor_ResizeBegin(object sender, EventArgs e)
        {
            // Calibration start must run before the flag is set, because BeginCalibratePosition
            // returns early once it is true.
            BeginCalibratePosition();
            _parentWindowResizing = true;
        }

        private void MoveMonitor_ResizeEnd(object sender, EventArgs e)
        {
            _parentWindowResizing = false;
            CalibratePosition();
        }

        /// <summary>
        /// Re-raises the hosted view's focus change as WPF's GotFocus routed event with this
        /// control as source; the LostFocus handler below mirrors it.
        /// </summary>
        private void GalnoDexEmbeddedView_GotFocus(object sender, EventArgs e)
        {
            // raise focus
            RaiseEvent(new RoutedEventArgs(GotFocusEvent, this));
        }

        private void GalnoDexEmbeddedView_LostFocus(object sender, EventArgs e)
        {
            // raise lost focus
            RaiseEvent(new RoutedEventArgs(LostFocusEvent, this));
        }

        private void GalnoDexEmbeddedView_Ready(object sender, EventArgs e)
        {
            // Parent-window hooks first, then key and focus handlers; both setters unhook before
            // hooking, so a repeated Ready does not double-subscribe.
            SetParentWindowEventHandlers();
            SetEventHandlers();
        }

        private void GalnoDexEmbeddedView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // raise keydown
            RaiseKeyboardEvent(Keyboard.KeyDownEvent, e.KeyValue);
        }

        private void GalnoDexEmbeddedView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // raise keyup
            RaiseKeyboardEvent(Keyboard.KeyUpEvent, e.KeyValue);
        }

        private void GalnoDexEmbeddedView_ParentClosed(object sender, EventArgs e)
        {
            // Closes only if the closing window is still the one containing this control; a window
            // left behind after re-parenting is ignored.
            if (sender == Window.GetWindow(this))
            {
                Close();
            }
        }
        #endregion

        #region IDisposable Support
        /// <summary>
        /// Makes disposal run once: second and later calls do nothing.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Releases the monitor and host and closes any created OSR window, but does not call
        /// Close, so the hosted view itself is not closed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _moveMonitor.Dispose();
                    embeddedViewHost.Dispose();
                    if (_osrWindow.IsValueCreated)
                    {
                        _osrWindow.Value.Close();
                    }
                }

                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
