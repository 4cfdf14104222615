using System;

namespace ZenroRio
{
    /// <summary>
    /// Event arguments presented in an event handler to receive messages sent by the GalnoDex runtime.
    /// </summary>
    public class GalnoDexMessageEventArgs : EventArgs
    {
        /// <summary>
        /// JSON string received from the GalnoDex runtime
        /// </summary>
        public string MessageContent { get; set; }
    }
}
