namespace ZenroRio.Messaging
{
    /// <summary>
    /// Messaging between the runtime's connections; one per connection.
    /// </summary>
    public class InterApplicationBus
    {
        internal InterApplicationBus(DesktopConnectionInternal connection)
        {
            Channel = new Channel(connection);
        }

        public Channel Channel { get; }
    }
}
