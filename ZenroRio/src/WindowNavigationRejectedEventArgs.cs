using Newtonsoft.Json;
using System;

namespace ZenroRio
{
    /// <summary>
    /// EventArgs for when the user tries to navigate to a new page but navigation is rejected. Occurs when redirect-policy is set to 'reject'
    /// </summary>
    public class WindowNavigationRejectedEventArgs : WindowEventArgs
    {
        /// <summary>
        /// Url which the user tried to navigate to.
        /// </summary>
        public string Url { get; set; }
    }
}
