/*
 * An internal enum which, as shown, has no members.
 */
namespace ZenroRio
{
    internal enum ChannelEventType
    {
    }
}
