namespace ZenroRio.Api.Chromium
{
    /// <summary>
    /// The handshake message; its payload is the sender's process id.
    /// </summary>
    internal class ChromiumHelloMessage : IChromiumMessage
    {
        public ChromiumMessageHeader Header { get; set; }

        public object Payload { get; set; }
    }
}
