using Newtonsoft.Json;

namespace ZenroRio.Api
{
    /// <summary>
    /// The reply of get-external-application-info: the application's parent, or null.
    /// </summary>
    internal class GetExternalApplicationInfoMessagePayload
    {
        [JsonProperty("parent")]
        public ParentInfo Parent { get; set; }

        internal class ParentInfo
        {
            [JsonProperty("uuid")]
            public string Uuid { get; set; }

            [JsonProperty("name")]
            public string Name { get; set; }
        }
    }
}
