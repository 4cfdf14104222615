namespace ZenroRio.Api.Chromium
{
    /// <summary>
    /// A message whose payload is UTF-8 JSON text.
    /// </summary>
    internal class ChromiumStringMessage : IChromiumMessage
    {
        public ChromiumMessageHeader Header { get; set; }

        public string Payload { get; set; }

        object IChromiumMessage.Payload
        {
            get { return Payload; }
            set { Payload = (string)value; }
        }
    }
}
