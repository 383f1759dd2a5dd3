/*
 * Generic envelope for server replies: the payload of type T comes from the data key, while Ttl,
 * State and Error come from BaseJsonResponse.
 */
using Newtonsoft.Json;

namespace Server.Response
{
    /// <summary>
    /// Стандратный формат данных присылаемых сервером
    /// </summary>
    public class JsonDataResponse<T> : BaseJsonResponse
    {
        [JsonProperty(PropertyName = "data")]
        public T Data;

        public JsonDataResponse()
        {
        }

        public override string ToString()
        {
            return string.Format("Data: {0}, Ttl: {1}, State: {2}, Error: {3} ", this.Data, Ttl, State, Error);
        }
    }
}
