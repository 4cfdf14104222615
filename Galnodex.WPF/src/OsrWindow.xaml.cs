/*
 * Implements off-screen rendering for the embedded view. A 2x2 window parked at -16,-16 can take
 * over the WindowsFormsHost from its Panel. A timer then copies the hosted window's pixels with
 * BitBlt into a WriteableBitmap, which paints the original canvas's background and the WinForm
 * view's BackgroundImage. In Auto mode, capture starts when the view loses focus or the cursor
 * leaves it, and live rendering returns when the cursor enters the canvas. The capture timer keeps
 * ticking after StopOsr to poll the cursor, and both timers stop when the window closes.
 */
using ZenroRio.UIComponents;
using Galnodex.WinForm;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using WF = System.Windows.Forms;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace Galnodex.WPF
{
    /// <summary>
    /// None returns the host to live rendering, Auto lets focus and cursor position switch capture
    /// on and off, and Full throws when set.
    /// </summary>
    public enum OffScreenRenderMode
    {
        None,
        Auto,
        Full
    }

    /// <summary>
    /// Provides image recorded from the WPF canvas.
    /// </summary>
    internal partial class OsrWindow : Window
    {
        private OffScreenRenderMode _offScreenRenderMode;
        /// <summary>
        /// Backing store for the snapshot; its back buffer is shared with the WinForm view's
        /// BackgroundImage, so replacing it goes through InitializeOsr, which rebuilds both.
        /// </summary>
        private WriteableBitmap _osrWritableBmp;
        /// <summary>
        /// Once OSR has started, this runs every OffScreenRenderInterval: it captures while enabled
        /// and always checks the cursor.
        /// </summary>
        private DispatcherTimer _osrTimer;
        /// <summary>
        /// A 500 ms delay armed while the cursor is outside the view; its tick starts OSR in Auto
        /// mode.
        /// </summary>
        private DispatcherTimer _osrStartTimer;
        /// <summary>
        /// True while the host lives in this window's RootGrid and snapshots are being taken.
        /// </summary>
        private bool _osrEnabled;
        /// <summary>
        /// Set once the bitmap exists; CaptureLight can still rebuild it later if the canvas
        /// outgrows it.
        /// </summary>
        private bool _osrInitialized;

        /// <summary>
        /// 1000 / 60 ms, about 16.7 ms, that is 60 captures per second.
        /// </summary>
        private readonly TimeSpan DefaultOsrInterval = TimeSpan.FromMilliseconds(1000.0 / 60.0);

        /// <summary>
        /// Lower bounds, in pixels, for the snapshot bitmap.
        /// </summary>
        private const double CanvasMinWidth = 900.0;
        private const double CanvasMinHeight = 1200.0;
        /// <summary>
        /// At 96 DPI one bitmap pixel maps to one WPF device-independent unit.
        /// </summary>
        private const double DefaultDpi = 96.0;

        private Panel _embeddedViewRootPanel;
        private readonly EmbeddedViewHost _embeddedViewHost;
        private readonly ZenroRio.UIComponents.WindowsEventMonitor _windowsEventMonitor;
        private readonly WinForm.EmbeddedView _embeddedViewWinForm;
        private readonly Canvas _embeddedViewCanvas;

        public OsrWindow(EmbeddedViewHost embeddedViewHost, Canvas canvas)
        {
            InitializeComponent();

            // Both arguments are checked before use. The host must already hold a
            // WinForm.EmbeddedView and sit in a Panel, because switching modes moves it between
            // that Panel and RootGrid.
            if (embeddedViewHost == null)
            {
                throw new ArgumentException("The EmbeddedViewHost cannot be null.");
            }

            if (canvas == null)
            {
                throw new ArgumentException("The canvas element cannot be null.");
            }

            _embeddedViewHost = embeddedViewHost;
            _embeddedViewCanvas = canvas;
            _embeddedViewWinForm = embeddedViewHost.Child as WinForm.EmbeddedView;
            _embeddedViewRootPanel = embeddedViewHost.Parent as Panel;

            if (_embeddedViewWinForm == null)
            {
                throw new ArgumentException("The EmbeddedViewHost does not contain a Galnodex.WinForm.EmbeddedView control.");
            }

            if (_embeddedViewRootPanel == null)
            {
                throw new ArgumentException("The EmbeddedViewHost must be contained within a Panel.");
            }
            
            _windowsEventMonitor = new ZenroRio.UIComponents.WindowsEventMonitor();

            _osrTimer = new DispatcherTimer();
            _osrTimer.Interval = DefaultOsrInterval;
            _osrTimer.Tick += OsrTimer_Tick;

            _osrStartTimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(500) };
            _osrStartTimer.Tick += OsrStartTimer_Tick;

            _embeddedViewCanvas.MouseEnter += EmbeddedViewCanvas_MouseEnter;
            _windowsEventMonitor.FocusChanged += WindowsEventMonitor_FocusChanged;

            // Placed mostly off the visible desktop at 2x2 but still shown; showing happens in the
            // constructor, so creating this window is enough to display it.
            Top = -16;
            Left = -16;
            Width = 2;
            Height = 2;
            OffScreenRenderInterval = DefaultOsrInterval;

            Show();
        }

        public OffScreenRenderMode OffScreenRenderMode
        {
            get { return _offScreenRenderMode; }
            set
            {
                // Applied on every set, even for the current value; StartOsr and StopOsr return
                // early when already in the requested state.
                _offScreenRenderMode = value;
                OnOffScreenRenderModeChanged();
            }
        }

        public TimeSpan OffScreenRenderInterval
        {
            get => _osrTimer.Interval;
            set => _osrTimer.Interval = value;
        }

        // Refer to Chromium Embedded Framework article on optimizing performance with offscreen rendering: 
        // https://bitbucket.org/chromiumembedded/cef/wiki/GeneralUsage#markdown-header-osr
        // Note: We do a bit of a hack here due to the size of our dirty rectangle. CEF will paint the full
        // 16MB buffer to the screen, but we only paint a portion of it and throw out the remainder.
        public void CaptureLight()
        {
            // A canvas larger than the bitmap triggers a rebuild. Example: a 1300x700 canvas on a
            // 1200x1200 bitmap rebuilds it at 2600x1400 pixels.
            if (_osrWritableBmp.PixelWidth < _embeddedViewCanvas.RenderSize.Width 
                || _osrWritableBmp.PixelHeight < _embeddedViewCanvas.RenderSize.Height)
            {
                InitializeOsr();
            }

            IntPtr hWnd = _embeddedViewWinForm.GalnodexWindow.Handle;
            System.Windows.Size renderSize = _embeddedViewCanvas.RenderSize;

            // Truncation and then clamping keep BitBlt within the bitmap; for example, a
            // 640.7-wide canvas copies 640 columns.
            int width = Math.Min((int)renderSize.Width, _osrWritableBmp.PixelWidth);
            int height = Math.Min((int)renderSize.Height, _osrWritableBmp.PixelHeight);

            // The back buffer may be written only while locked. The GDI+ bitmap below wraps it
            // directly with the same stride, so BitBlt writes into WPF's pixels without an extra
            // copy; Format32bppArgb and Bgra32 share the B, G, R, A byte order.
            _osrWritableBmp.Lock();

            using (var bitmap = new System.Drawing.Bitmap(width, height, _osrWritableBmp.BackBufferStride, PixelFormat.Format32bppArgb, _osrWritableBmp.BackBuffer))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Copies from the hosted window's device context at (0,0); the two DCs are
                    // released in the reverse order of acquisition.
                    IntPtr hSrc = ZenroRio.NativeMethods.GetDC(hWnd);
                    IntPtr hDC = graphics.GetHdc();

                    ZenroRio.NativeMethods.BitBlt(hDC, 0, 0, width, height, hSrc, 0, 0, ZenroRio.NativeMethods.TernaryRasterOperations.SRCCOPY);

                    graphics.ReleaseHdc(hDC);
                    ZenroRio.NativeMethods.ReleaseDC(hWnd, hSrc);
                }
            }

            // Only the copied area is marked dirty, so WPF refreshes just that part of the canvas
            // background.
            _osrWritableBmp.AddDirtyRect(new Int32Rect(0, 0, width, height));
            _osrWritableBmp.Unlock();
        }

        /// <summary>
        /// Once the window is closed, its focus hooks and capture timers are released with it.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // Stopping both timers here prevents ticks, and so any capture or OSR restart, after
            // the window is gone.
            _windowsEventMonitor.Dispose();
            _osrTimer.Stop();
            _osrStartTimer.Stop();
            base.OnClosed(e);
        }

        private void InitializeOsr()
        {
            // Twice the canvas's current size, but at least 900x1200. A 600x400 canvas gives
            // max(1200,900) by max(800,1200), a 1200x1200 bitmap of 5,760,000 bytes at 4 bytes per
            // pixel.
            int bmpWidth = (int)Math.Max(_embeddedViewCanvas.ActualWidth * 2.0, CanvasMinWidth);
            int bmpHeight = (int)Math.Max(_embeddedViewCanvas.ActualHeight * 2.0, CanvasMinHeight);

            _osrWritableBmp = new WriteableBitmap(bmpWidth, bmpHeight, DefaultDpi, DefaultDpi, PixelFormats.Bgra32, null);
            // The brush draws the bitmap unscaled from the top-left, so bitmap pixels beyond the
            // canvas are not shown.
            _embeddedViewCanvas.Background = new ImageBrush(_osrWritableBmp)
            {
                Stretch = Stretch.None,
                AlignmentX = AlignmentX.Left,
                AlignmentY = AlignmentY.Top
            };

            // Wraps the same back buffer, so the WinForm view's background shows the latest
            // snapshot without a copy. The bitmap over the previous buffer is released first.
            _embeddedViewWinForm.BackgroundImage?.Dispose();
            _embeddedViewWinForm.BackgroundImage = new Bitmap(
                _osrWritableBmp.PixelWidth,
                _osrWritableBmp.PixelHeight,
                _osrWritableBmp.BackBufferStride,
                PixelFormat.Format32bppPArgb,
                _osrWritableBmp.BackBuffer);

            _osrInitialized = true;
        }

        protected virtual void OnOffScreenRenderModeChanged()
        {
            switch (_offScreenRenderMode)
            {
                case OffScreenRenderMode.None:
                    StopOsr();
                    break;
                case OffScreenRenderMode.Auto:
                    StartOsr();
                    break;
                case OffScreenRenderMode.Full:
                    // Thrown after the field was written, so the mode still reads Full afterwards.
                    throw new NotSupportedException("Full offscreen rendering is not currently supported.");
                default:
                    break;
            }
        }

        protected virtual void StartOsr()
        {
            // Builds the bitmap on the first start; this must precede CaptureLight, which reads
            // it.
            if (!_osrInitialized)
            {
                InitializeOsr();
            }

            if (_osrEnabled)
            {
                return;
            }

            _osrEnabled = true;
            // The first snapshot is taken while the host is still in its Panel, so the canvas
            // background already shows the view before the host leaves.
            CaptureLight();

            // Switch to background rendering
            if (_embeddedViewRootPanel.Children.Contains(_embeddedViewHost))
            {
                // Paint messages are swallowed during the move; pending WinForms messages are
                // pumped and the child is repainted before the host is removed from the Panel.
                _embeddedViewHost.SuspendPainting();
                WF.Application.DoEvents();
                _embeddedViewHost.Child.Refresh();
                _embeddedViewRootPanel.Children.Remove(_embeddedViewHost);
            }

            if (!RootGrid.Children.Contains(_embeddedViewHost))
            {
                // Re-parented into this window's RootGrid, where painting resumes while the host
                // sits off-screen.
                RootGrid.Children.Add(_embeddedViewHost);
                _embeddedViewHost.ResumePainting();
            }

            // StopOsr never stops this timer, so after the first start the cursor is polled until
            // the window closes.
            _osrTimer.Start();
        }

        protected virtual void StopOsr()
        {
            if (!_osrEnabled)
            {
                return;
            }

            // Only the host moves back; the timer keeps running and, with this flag false, stops
            // capturing but keeps polling the cursor.
            _osrEnabled = false;

            // Switch back to foreground rendering
            if (RootGrid.Children.Contains(_embeddedViewHost))
            {
                RootGrid.Children.Remove(_embeddedViewHost);
            }

            if (!_embeddedViewRootPanel.Children.Contains(_embeddedViewHost))
            {
                _embeddedViewRootPanel.Children.Add(_embeddedViewHost);
            }
        }

        // The rendering for various Windows events, such as entering the resize state is not
        // participants in the WinForm move or resize events, so use this timer to start OSR
        // rendering if the mouse cursor leaves the view area.
        private void OsrTimer_Tick(object sender, EventArgs e)
        {
            if (_osrEnabled)
            {
                CaptureLight();
            }

            // The cursor's screen position is converted to the view's client coordinates before
            // the hit test.
            var mousePosition = _embeddedViewWinForm.PointToClient(WF.Control.MousePosition);
            // A cursor inside the view cancels a pending start; a cursor outside arms the start
            // timer.
            if (_embeddedViewWinForm.ClientRectangle.Contains(mousePosition))
            {
                _osrStartTimer.Stop();
            }
            else
            {
                _osrStartTimer.Start();
            }
        }

        private void WindowsEventMonitor_FocusChanged(object sender, EventArgs e)
        {
            // Focus leaving the hosted view starts OSR at once, without the 500 ms delay.
            if (_offScreenRenderMode == OffScreenRenderMode.Auto && !_embeddedViewWinForm.Focused && !_osrEnabled)
            {
                StartOsr();
            }
        }

        private void EmbeddedViewCanvas_MouseEnter(object sender, MouseEventArgs e)
        {
            // Entering the canvas brings the live host back; in Auto mode the timer can start OSR
            // again once the cursor leaves.
            if (_offScreenRenderMode == OffScreenRenderMode.Auto && _osrEnabled)
            {
                StopOsr();
            }
        }

        private void OsrStartTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first, so it fires at most once each time it is armed.
            _osrStartTimer.Stop();
            if (_offScreenRenderMode == OffScreenRenderMode.Auto && !_osrEnabled)
            {
                StartOsr();
            }
        }
    }
}
