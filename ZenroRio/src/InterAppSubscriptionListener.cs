using System;

namespace ZenroRio
{
    /// <summary>
    /// An inter-application message Subscription Listener delegate
    /// </summary>
    /// <param name="uuid">The source Uuid of the application subscribing to inter-application message</param>
    /// <param name="topic">The topic of the message subscribed to</param>
    public delegate void InterAppSubscriptionListener(String uuid, String topic);
}
