/*
 * Restores live windows from snapshot metadata through IWin32. Each window's show state is set
 * first. Then all moves and z-order changes go through one BeginDeferWindowPos, DeferWindowPos and
 * EndDeferWindowPos batch. The error codes of both steps become one response per window, in
 * z-order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Win32.UI.WindowsAndMessaging;

namespace GalnoDex.NWI.Provider.Lib
{
    public class ItemRestorer : IItemRestorer
    {
        private readonly IWin32 win32;

        public ItemRestorer(IWin32 win32)
        {
            this.win32 = win32;
        }

        /// <summary>
        /// Sets each window's state, then moves them and stacks them in snapshot z-order (topmost first)
        /// in one deferred pass. Minimized and maximized windows keep the place their state gives them.
        /// </summary>
        public IEnumerable<ApiResponse<RestoreItem>> RestoreApplications(IEnumerable<RestoreItem> items)
        {
            // Sorted topmost first. A window with no ZOrder response sorts last, and OrderBy keeps
            // input order among ties.
            var ordered = items.OrderBy(x => x.ApplicationMetadata.ZOrder?.Value ?? int.MaxValue).ToList();
            // States are applied before any positioning. This gives one code per window, where
            // nonzero means failure, kept by the same index as ordered.
            var stateErrors = ordered.Select(x => win32.SetWindowState(x)).ToList();
            var positionErrors = new List<int>();

            var hdwp = win32.BeginDeferWindowPos(ordered.Count);
            // Zero is HWND_TOP, so the first window goes on top and each later one is inserted
            // just below the one before it.
            var insertAfter = IntPtr.Zero;
            foreach (var item in ordered)
            {
                var metadata = item.ApplicationMetadata;
                var bounds = metadata.Bounds?.Value ?? new WindowBounds();
                var flags = SET_WINDOW_POS_FLAGS.SWP_NOACTIVATE;
                // Without bounds, the zeroed WindowBounds above is ignored, because NOMOVE and
                // NOSIZE skip position and size while the z-order is still applied.
                if (metadata.Bounds?.Value == null || metadata.Minimized?.Value == true || metadata.Maximized?.Value == true)
                {
                    flags |= SET_WINDOW_POS_FLAGS.SWP_NOMOVE | SET_WINDOW_POS_FLAGS.SWP_NOSIZE;
                }

                // The returned handle replaces hdwp, as DeferWindowPos may hand back a different
                // one.
                hdwp = win32.DeferWindowPos(hdwp, item.Process.MainWindowHandle, insertAfter,
                    bounds.X, bounds.Y, bounds.Width, bounds.Height, (int)flags, out var errorCode);
                positionErrors.Add(errorCode);
                insertAfter = item.Process.MainWindowHandle;
            }
            win32.EndDeferWindowPos(hdwp);

            var results = new List<ApiResponse<RestoreItem>>();
            for (int i = 0; i < ordered.Count; i++)
            {
                var metadata = ordered[i].ApplicationMetadata;
                // A state error outranks a position error, and results follow ordered rather than
                // the input order.
                if (stateErrors[i] != 0)
                {
                    results.Add(ApiResponse<RestoreItem>.GenerateErrorResponse(stateErrors[i], null, "ShowWindow", "", metadata));
                }
                else if (positionErrors[i] != 0)
                {
                    results.Add(ApiResponse<RestoreItem>.GenerateErrorResponse(positionErrors[i], null, "DeferWindowPos", "", metadata));
                }
                else
                {
                    results.Add(new ApiResponse<RestoreItem> { Value = ordered[i] });
                }
            }
            return results;
        }

        public IEnumerable<RestoreItem> GetByConfigurationName(IEnumerable<RestoreItem> items, string configurationName)
        {
            return items.Where(x => x.ApplicationMetadata.ConfigurationName == configurationName).ToList();
        }
    }
}
