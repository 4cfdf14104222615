/*
 * Reuses the base download fields unchanged for ViewFileDownloadStarted handlers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    public class ViewFileDownloadStartedEventArgs : ViewFileDownloadEventArgs
    {
    }
}
