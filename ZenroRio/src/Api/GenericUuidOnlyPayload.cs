/*
 * Wraps a single uuid of any type so it serializes as {"uuid": value}.
 */
using Newtonsoft.Json;

namespace ZenroRio.Api
{
    internal class GenericUuidOnlyPayload<T>
    {
        public GenericUuidOnlyPayload(T uuid)
        {
            Uuid = uuid;
        }

        [JsonProperty("uuid")]
        public T Uuid { get; set; }
    }
}
