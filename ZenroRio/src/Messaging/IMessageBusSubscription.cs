using System;

namespace ZenroRio.Messaging
{
    /// <summary>
    /// A subscription to a message bus topic
    /// </summary>
    public interface IMessageBusSubscription
    {
        /// <summary>
        /// The source entity of the subscription
        /// </summary>
        IGalnodexEntity Source { get; }

        /// <summary>
        /// The topic subscribed to
        /// </summary>
        string Topic { get; }
    }

    /// <summary>
    /// A subscription to a message bus topic with typed messages
    /// </summary>
    /// <typeparam name="TMessage">The type of the message payload</typeparam>
    public interface IMessageBusSubscription<TMessage> : IMessageBusSubscription
    {
        /// <summary>
        /// Raised when a message is received
        /// </summary>
        event EventHandler<MessageBusMessageEventArgs<TMessage>> MessageReceived;
    }
}
