using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenroRio.PlatformAPI.View;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    /// <summary>
    /// Target and type are bound from the JSON message; View is worked out from the source entity.
    /// </summary>
    public class ViewEventArgs : ZenroRioEventArgs
    {
        /**
        * @property type
        * @type { OF.PlatformAPI.View.ViewEventType } 
        * @description specifies the event type
        */
        [JsonProperty(PropertyName = "type")]
        public ViewEventType EventType { get; set; }

        /**
        * @description Identity of the target window
        * @property target 
        * @type { OF.PlatformAPI.Platform.Identity } 
        */
        [JsonProperty(PropertyName = "target")]
        public Identity Target { get; set; }

        /**
        * Specifies the view that raises the event
        */
        public PlatformView View => Source as PlatformView;

        /// <summary>
        /// Resolves the source from RuntimeID, Uuid and Name through the runtime instance's
        /// GetView, so the entity returned is not necessarily the one the handler was attached to.
        /// </summary>
        protected override IGalnodexEntity GetSource()
        {
            return Runtime.GetRuntimeInstance(RuntimeID).GetView(Uuid, Name);
        }
    }
}
