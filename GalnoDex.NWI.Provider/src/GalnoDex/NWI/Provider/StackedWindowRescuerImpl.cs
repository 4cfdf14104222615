/*
 * Decides whether restore items need rescue by comparing the current monitors with a snapshot's.
 * If so, it gives each off-screen window new bounds on the primary work area. It changes only the
 * items' Bounds and leaves the actual moving to the restorer. It also forwards layout changes as
 * DisplayConfigurationChanged when asked to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalnoDex.NWI.Provider.Lib;
using ZenroRio;

namespace GalnoDex.NWI.Provider
{
    /// <summary>
    /// When the monitors differ from the snapshot's, moves each window that lies on no monitor onto the
    /// primary monitor's work area, stacked one below and to the right of the other.
    /// </summary>
    internal class StackedWindowRescuerImpl : IWindowRescuer
    {
        /// <summary>
        /// Each moved window sits 30 pixels right and down from the one before, so the third is at
        /// work area Left+60, Top+60.
        /// </summary>
        private const int StackOffset = 30;
        private readonly IScreenLayoutMonitor layoutMonitor;
        private readonly INWILogger logger;

        public event EventHandler DisplayConfigurationChanged;

        public StackedWindowRescuerImpl(bool rescueOnDisplayChange, IScreenLayoutMonitor layoutMonitor, INWILogger logger)
        {
            this.layoutMonitor = layoutMonitor;
            this.logger = logger;
            if (rescueOnDisplayChange)
            {
                layoutMonitor.ScreenLayoutChanged += (sender, e) => DisplayConfigurationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public async Task<IEnumerable<RestoreItem>> RescueIfRequired(IEnumerable<RestoreItem> itemsToCheck, MonitorInfo snapshotMonitorInfo)
        {
            var items = itemsToCheck.ToList();
            var current = await layoutMonitor.GetDisplays().ConfigureAwait(false);
            // A null snapshot layout never matches, so every window is checked. With no monitors
            // there is nowhere to move to.
            if (SameLayout(current, snapshotMonitorInfo) || current.Monitors.Count == 0)
            {
                return items;
            }

            // Index 0 is the primary monitor in layouts from ScreenLayoutMonitorImpl.ReadDisplays.
            var workArea = current.Monitors[0].AvailableRect;
            int stacked = 0;
            foreach (var item in items)
            {
                var bounds = item.ApplicationMetadata.Bounds?.Value;
                // Overlap with any monitor's full rectangle, not just its work area, keeps a
                // window where it is.
                if (bounds == null || current.Monitors.Any(x => Overlaps(x.MonitorRect, bounds)))
                {
                    continue;
                }

                // A new response object, not an edit, so NativeSnapshotManager can spot moved
                // windows by reference. The window's size is kept.
                item.ApplicationMetadata.Bounds = new ApiResponse<WindowBounds>
                {
                    Value = new WindowBounds
                    {
                        X = workArea.Left + stacked * StackOffset,
                        Y = workArea.Top + stacked * StackOffset,
                        Width = bounds.Width,
                        Height = bounds.Height
                    }
                };
                stacked++;
                logger.Log($"Moved {item.ApplicationMetadata.Title} onto the primary monitor");
            }
            return items;
        }

        private static bool Overlaps(Rectangle monitor, WindowBounds bounds)
        {
            // Edges are exclusive: on a monitor spanning 0 to 1920, a window at X 1920 does not
            // overlap.
            return bounds.X < monitor.Right && bounds.X + bounds.Width > monitor.Left
                && bounds.Y < monitor.Bottom && bounds.Y + bounds.Height > monitor.Top;
        }

        private static bool SameLayout(MonitorInfo current, MonitorInfo snapshot)
        {
            // Compared pairwise in list order, so the same monitors in another order count as a
            // different layout.
            return snapshot?.Monitors != null && snapshot.Monitors.Count == current.Monitors.Count
                && current.Monitors.Zip(snapshot.Monitors, (x, y) => Same(x.MonitorRect, y.MonitorRect) && Same(x.AvailableRect, y.AvailableRect)).All(x => x);
        }

        private static bool Same(Rectangle x, Rectangle y)
        {
            return x.Left == y.Left && x.Top == y.Top && x.Right == y.Right && x.Bottom == y.Bottom;
        }
    }
}
