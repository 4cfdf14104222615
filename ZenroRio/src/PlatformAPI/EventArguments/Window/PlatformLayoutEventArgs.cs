/*
 * Window event payload that carries a list of per-view success entries.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;

namespace ZenroRio.PlatformAPI.EventArguments.Window
{
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class PlatformLayoutEventArgs : WindowEventArgs
    {
        /// <summary>
        /// Read from the JSON key "views" through the camel-case strategy; it stays null when that
        /// key is absent.
        /// </summary>
        public IEnumerable<ViewStatus> Views { get; set; }
        
    }
 }
