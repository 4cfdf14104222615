/*
 * Reuses every base download field unchanged for ViewFileDownloadCompleted handlers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    public class ViewFileDownloadCompleteEventArgs : ViewFileDownloadEventArgs
    {
    }
}
