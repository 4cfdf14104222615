using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalnoDex.NWI.Provider.Lib;

namespace GalnoDex.NWI.Provider
{
    /// <summary>
    /// Checks restore items against the monitor layout they were captured with and returns them,
    /// adjusted where they would not be visible.
    /// </summary>
    internal interface IWindowRescuer
    {
        /// <summary>
        /// Raised whenever the display configuration changes.
        /// </summary>
        public event EventHandler DisplayConfigurationChanged;

        /// <summary>
        /// Rescues the items provided to make them visible on the screen
        /// </summary>
        public Task<IEnumerable<RestoreItem>> RescueIfRequired(
            IEnumerable<RestoreItem> itemsToCheck,
            MonitorInfo snapshotMonitorInfo);
    }
}
