/*
 * A message shape that pairs a header with an untyped payload object.
 */
namespace ZenroRio.Api.Chromium
{
    internal interface IChromiumMessage
    {
        ChromiumMessageHeader Header { get; set; }

        object Payload { get; set; }
    }
}
