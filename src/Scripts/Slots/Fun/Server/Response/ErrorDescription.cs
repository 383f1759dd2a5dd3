/*
 * Describes one entry of a server error's detail list, mapped from the lower-case JSON keys
 * "domain", "reason" and "message" by Newtonsoft.Json attributes; FunErrorEntity holds a list of
 * these.
 */
using Newtonsoft.Json;

namespace Scripts.Slots.Fun.Server.Response {
    public sealed class ErrorDescription {
        [JsonProperty(PropertyName = "domain")]
        public string Domain { get; set; }

        [JsonProperty(PropertyName = "reason")]
        public string Reason { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        public override string ToString() {
            return string.Format("Domain: {0}, Reason: {1}, Message: {2}", this.Domain, this.Reason, this.Message);
        }
    }
}
