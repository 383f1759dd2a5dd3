/*
 * Top-level error envelope: the FunErrorEntity is read from the JSON key "error", and ToString
 * delegates to it.
 */
using Newtonsoft.Json;
using Scripts.Slots.Fun.Server.Response;

namespace Server.Response {
    public class FunJsonErrorResponse {
        [JsonProperty(PropertyName = "error")]
        public FunErrorEntity Error { get; set; }

        public override string ToString() {
            return string.Format("Error: {0}", this.Error);
        }
    }
}
