using System;
using System.Windows.Forms.Integration;


namespace Galnodex.WPF
{
    /// <summary>
    /// Provides a hook into WPF's message pump to suspend painting when images
    /// are being captured through off-screen rendering.
    /// </summary>
    internal class EmbeddedViewHost : WindowsFormsHost
    {
        /// <summary>
        /// This is a plain flag, not a count, so one ResumePainting undoes any number of
        /// SuspendPainting calls.
        /// </summary>
        private bool _paintingSuspsended;

        public void SuspendPainting()
        {
            _paintingSuspsended = true;
        }

        public void ResumePainting()
        {
            _paintingSuspsended = false;
        }

        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            ZenroRio.NativeMethods.WM wm = (ZenroRio.NativeMethods.WM)msg;

            // While suspended, the listed paint and redraw messages are swallowed with a zero
            // result. This keeps the host from painting while OSR moves it between parents. All
            // other messages reach the base.
            if (_paintingSuspsended)
            {
                if (wm == ZenroRio.NativeMethods.WM.DISPLAYCHANGE ||
                    wm == ZenroRio.NativeMethods.WM.ERASEBKGND ||
                    wm == ZenroRio.NativeMethods.WM.NCPAINT ||
                    wm == ZenroRio.NativeMethods.WM.PRINT ||
                    wm == ZenroRio.NativeMethods.WM.PRINTCLIENT ||
                    wm == ZenroRio.NativeMethods.WM.SETREDRAW ||
                    wm == ZenroRio.NativeMethods.WM.SYNCPAINT)
                {
                    // Signal to the framework that the message has been handled.
                    handled = true;
                    return IntPtr.Zero;
                }
            }

            return base.WndProc(hwnd, msg, wParam, lParam, ref handled);
        }
    }
}
