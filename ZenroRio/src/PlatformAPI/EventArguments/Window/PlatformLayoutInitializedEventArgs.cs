/*
 * Adds nothing to PlatformLayoutEventArgs and carries the same Views status list.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI.EventArguments.Window
{
    public class PlatformLayoutInitializedEventArgs : PlatformLayoutEventArgs
    {
    }
 }
