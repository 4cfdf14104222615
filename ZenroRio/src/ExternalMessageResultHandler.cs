using System;

namespace ZenroRio
{
    /// <summary>
    /// Handler used to send results in response to an External Message.
    /// </summary>
    public sealed class ExternalMessageResultHandler : IDisposable
    {
        IExternalMessageResultDispatcher dispatcher_;
        bool sent_ = false;
        /// <summary>
        /// A fresh GUID per handler, so each result has its own ID.
        /// </summary>
        string id_ = System.Guid.NewGuid().ToString();

        internal ExternalMessageResultHandler(IExternalMessageResultDispatcher dispatcher)
        {
            this.dispatcher_ = dispatcher;
        }

        /// <summary>
        /// ID of the External Message Result to which this result is responding.
        /// </summary>
        public string ID
        {
            get { return id_; }
        }

        /// <summary>
        /// Disposes the result handler, sending a successful result with an empty message if none was sent yet.
        /// </summary>
        public void Dispose()
        {
            // Sends success with an empty message only if nothing was sent yet; otherwise this
            // does nothing.
            send(true, "");
        }

        /// <summary>
        /// Send a result to the runtime client
        /// </summary>
        /// <param name="result">The result value to be sent to the target.</param>
        /// <param name="message">String message with details about the result.</param>
        /// <returns>Whether or not the result and message were successfully sent.</returns>
        public bool send(bool result, string message)
        {
            bool success = false;
            // Only the first call reaches the dispatcher, and later calls return false. The flag
            // is set before dispatching, so a failed dispatch is not retried.
            if (!sent_)
            {
                sent_ = true;
                success = this.dispatcher_.handleResult(this.ID, result, message);
            }
            return success;
        }
    }
}
