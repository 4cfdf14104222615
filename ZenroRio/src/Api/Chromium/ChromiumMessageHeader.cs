namespace ZenroRio.Api.Chromium
{
    /// <summary>
    /// Precedes each pipe message: the payload's size in bytes and the message type, both int32
    /// little-endian.
    /// </summary>
    internal class ChromiumMessageHeader
    {
        public const int HelloMessageType = 1;
        public const int StringMessageType = 2;

        public int PayloadSize { get; set; }

        public int MessageType { get; set; }
    }
}
