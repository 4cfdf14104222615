using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using ZenroRio.Api;
using ZenroRio.Api.Request.Options;

namespace ZenroRio.PlatformAPI
{
    /// <summary>
    /// Used to identify a locally created window/view.  You can retrieve the Identity from <see cref="Window.Identity"/> and <see cref="View.Identity"/>.
    /// </summary>
    public class Identity
    {
        /// <summary>
        /// The unique id of the application owning the window/view.
        /// </summary>
        [JsonProperty(PropertyName = "uuid")]
        public string UUID { get; set; }

        /// <summary>
        /// The name of the window/view.  
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Whether this is an Application, Window, or View.
        /// </summary>
        [JsonProperty(PropertyName = "entityType")]
        public object EntityType { get; set; }
    }
}
