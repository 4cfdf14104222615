/*
 * Bridges the runtime's monitor notice to IScreenLayoutMonitor and builds MonitorInfo from user32,
 * which the rescuer compares against a snapshot layout.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using GalnoDex.NWI.Provider.Lib;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using ZenroRio;

namespace GalnoDex.NWI.Provider
{
    /// <summary>
    /// Raises ScreenLayoutChanged on the runtime's monitor-info-changed event and reads the monitors
    /// through user32.
    /// </summary>
    internal class ScreenLayoutMonitorImpl : IScreenLayoutMonitor
    {
        /// <summary>
        /// The dwFlags bit that marks the primary monitor.
        /// </summary>
        private const uint MONITORINFOF_PRIMARY = 1;

        public event EventHandler<EventArgs> ScreenLayoutChanged;

        public ScreenLayoutMonitorImpl(DesktopSystem system)
        {
            // The runtime's sender and arguments are dropped, and listeners get this object and
            // EventArgs.Empty.
            system.MonitorInfoChanged += (sender, e) => ScreenLayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        public Task<MonitorInfo> GetDisplays()
        {
            return Task.FromResult(ReadDisplays());
        }

        internal static unsafe MonitorInfo ReadDisplays()
        {
            var info = new MonitorInfo();
            // A default HDC and a null clip enumerate every monitor. The callback runs during the
            // call, so info is complete on return.
            PInvoke.EnumDisplayMonitors(default, null, (monitor, hdc, clip, data) =>
            {
                // GetMonitorInfo needs cbSize set to the struct size.
                var monitorInfo = new MONITORINFO { cbSize = (uint)Marshal.SizeOf<MONITORINFO>() };
                if (PInvoke.GetMonitorInfo(monitor, ref monitorInfo))
                {
                    var display = new DisplayMonitor
                    {
                        MonitorRect = ToRectangle(monitorInfo.rcMonitor),
                        AvailableRect = ToRectangle(monitorInfo.rcWork)
                    };
                    // The primary goes to index 0 and others are appended, so an enumeration of B,
                    // P, C gives [P, B, C].
                    info.Monitors.Insert((monitorInfo.dwFlags & MONITORINFOF_PRIMARY) != 0 ? 0 : info.Monitors.Count, display);
                }
                // True continues the enumeration, even past a monitor whose info could not be
                // read.
                return true;
            }, default);
            return info;
        }

        private static Rectangle ToRectangle(RECT rect)
        {
            return new Rectangle { Left = rect.left, Top = rect.top, Right = rect.right, Bottom = rect.bottom };
        }
    }
}
