/*
 * Window event payload naming a view's identity, its previous and new target identities, and the
 * window event type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace ZenroRio.PlatformAPI.EventArguments.Window
{
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class PlatformViewAttachedArgs : WindowEventArgs
    {
        public Identity PreviousTarget { get; set; }

        public Identity Target { get; set; }

        /// <summary>
        /// Camel case maps this property to the JSON key "type".
        /// </summary>
        public WindowEventType Type { get; set; }

        public Identity ViewIdentity { get; set; }
    }
}
