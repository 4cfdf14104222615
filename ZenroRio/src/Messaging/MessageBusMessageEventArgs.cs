using System;

namespace ZenroRio.Messaging
{
    public class MessageBusMessageEventArgs<TMessage> : EventArgs
    {
    }
}
