using System;

namespace ZenroRio
{
    /// <summary>
    /// An inter-application message handling delegate
    /// </summary>
    /// <param name="sourceUuid">The source Uuid that dispatched the Inter Application Message</param>
    /// <param name="topic">The topic of the message</param>
    /// <param name="message">The inter-application message payload</param>
    public delegate void InterAppMessageHandler(String sourceUuid, String topic, object message);
}
