using System;

namespace ZenroRio
{
    /// <summary>
    /// Raised when the runtime refuses an action; the message is the runtime's reason.
    /// </summary>
    public class RuntimeApiException : Exception
    {
        public RuntimeApiException(Ack nak) : base((string)nak.getJsonObject()["reason"])
        {
        }
    }
}
