using Newtonsoft.Json;

namespace ZenroRio
{
    /// <summary>
    /// Describes the event object sent with window events.
    /// </summary>
    public class WindowEventArgs : ZenroRioEventArgs
    {
        /// <summary>
        /// The event type describes why the event occurred (what caused it).
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public WindowEventType EventType { get; set; }

        /// <summary>
        /// The window where the event occurred.
        /// </summary>
        public Window Window { get { return this.Source as Window; } }

        /// <summary>
        /// Returns whichever entity matches uuid and name. Window is null when that entity is not a
        /// Window.
        /// </summary>
        protected override IGalnodexEntity GetSource()
        {
            return Runtime.GetRuntimeInstance(RuntimeID).GetEntity(Uuid, Name);
        }
    }
}
