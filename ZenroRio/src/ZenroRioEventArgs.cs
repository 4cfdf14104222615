/*
 * Base for runtime events: Json.NET fills the runtime ID, uuid, name and topic, then the
 * OnDeserialized callback calls the subclass's GetSource and stores the resulting entity in
 * Source.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ZenroRio
{
    public abstract class ZenroRioEventArgs : EventArgs
    {
        [JsonProperty(PropertyName = "_runtimeID")]
        protected string RuntimeID { get; set; }

        [JsonProperty(PropertyName = "uuid")]
        protected string Uuid { get; set; }

        [JsonProperty(PropertyName = "name")]
        protected string Name { get; set; }

        [JsonProperty(PropertyName = "topic")]
        protected string Topic { get; set; }

        protected IGalnodexEntity Source { get; set; }

        /// <summary>
        /// Subclasses may return null when the event has no entity.
        /// </summary>
        protected abstract IGalnodexEntity GetSource();

        [OnDeserialized()]
        void OnDeserialized(StreamingContext context)
        {
            Source = GetSource();
        }
    }
}
