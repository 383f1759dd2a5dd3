/*
 * Generic envelope for replies whose payload sits under the JSON key "data", typed as the caller's
 * T.
 */
using Newtonsoft.Json;
using Scripts.Slots.Fun.Server.Response;

namespace Scripts.Slots.Fun.Server.Response {
    public class FunJsonDataResponse<T> {
        [JsonProperty(PropertyName = "data")]
        public T Data { get; set; }

        public override string ToString() {
            return string.Format("Data: {0}", this.Data);
        }
    }
}
