/*
 * Same Views status list as PlatformLayoutEventArgs, with no extra fields.
 */
namespace ZenroRio.PlatformAPI.EventArguments.Window
{
    public class PlatformLayoutReadyEventArgs : PlatformLayoutEventArgs
    {
    }
}
