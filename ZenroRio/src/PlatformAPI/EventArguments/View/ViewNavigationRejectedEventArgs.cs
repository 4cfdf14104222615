/*
 * Adds nothing to ViewEventArgs; ViewNavigationRejected handlers read type, target and View.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    public class ViewNavigationRejectedEventArgs : ViewEventArgs
    {
    }
}
