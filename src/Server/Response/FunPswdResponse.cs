/*
 * Reads a single value from the JSON key "password" of a server reply.
 */
using Newtonsoft.Json;

namespace Server.Response {
    public class FunPswdResponse {
        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }

        public override string ToString() {
            return string.Format("Password: {0}", this.Password);
        }
    }
}
