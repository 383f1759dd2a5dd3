/*
 * Models the error object of a failed server reply: a numeric code, a summary message and a list
 * of ErrorDescription details, each read from its named JSON key. FunJsonErrorResponse wraps it
 * under the key "error".
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Scripts.Slots.Fun.Server.Response;

namespace Scripts.Slots.Fun.Server.Response {
    public sealed class FunErrorEntity {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "errors")]
        public IList<ErrorDescription> Errors { get; set; }

        public override string ToString() {
            return string.Format("Code: {0}, Message: {1}, Errors: {2}", Code, Message, this.Errors.List2Str(","));
        }
    }
}
