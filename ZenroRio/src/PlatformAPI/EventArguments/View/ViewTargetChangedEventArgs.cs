using Newtonsoft.Json;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    /// <summary>
    /// Target from the base class is the new target, and PreviousTarget is the one before the
    /// change.
    /// </summary>
    public class ViewTargetChangedEventArgs : ViewEventArgs
    {
        /// <summary>
        /// Indentity of the parent window of the old view
        /// </summary>
        [JsonProperty(PropertyName = "previousTarget")]
        public Identity PreviousTarget { get; set; }
    }
}
