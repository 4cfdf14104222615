using System;
using System.Threading.Tasks;
using GalnoDex.NWI.Provider.Lib;

namespace GalnoDex.NWI.Provider
{
    /// <summary>
    /// Source of the current display layout; ScreenLayoutChanged tells callers to query GetDisplays
    /// again rather than reuse an earlier result.
    /// </summary>
    internal interface IScreenLayoutMonitor
    {
        /// <summary>
        /// Event for when the screen layout change
        /// </summary>
        public event EventHandler<EventArgs> ScreenLayoutChanged;

        /// <summary>
        /// Returns the current screen layout
        /// </summary>
        public Task<MonitorInfo> GetDisplays();
    }
}
