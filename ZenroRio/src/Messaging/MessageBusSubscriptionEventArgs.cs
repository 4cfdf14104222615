using System;

namespace ZenroRio.Messaging
{
    public class MessageBusSubscriptionEventArgs : EventArgs
    {
    }
}
