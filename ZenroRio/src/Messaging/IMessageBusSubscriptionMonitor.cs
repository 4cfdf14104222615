using System;

namespace ZenroRio.Messaging
{
    /// <summary>
    /// Monitors subscribers being added to or removed from a message bus topic
    /// </summary>
    public interface IMessageBusSubscriptionMonitor
    {
        /// <summary>
        /// Raised when a subscriber is added
        /// </summary>
        event EventHandler<MessageBusSubscriptionEventArgs> SubscriberAdded;

        /// <summary>
        /// Raised when a subscriber is removed
        /// </summary>
        event EventHandler<MessageBusSubscriptionEventArgs> SubscriberRemoved;
    }
}
