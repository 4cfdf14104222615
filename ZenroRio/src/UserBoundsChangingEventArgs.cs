using Newtonsoft.Json;
using System.Linq;

namespace ZenroRio
{
    /// <summary>
    /// Data Contract class for parsing window change events sent from ZenroRio runtime.
    /// Not intended for use by client code
    /// </summary>
    internal class UserBoundsChangingEventArgs : BoundsEventArgs
    {
        /// <summary>
        /// Has no JsonProperty attribute, so Json.NET binds it by its own name.
        /// </summary>
        public WindowStateType WindowState { get; set; }
    }
}
