/*
 * Parameterless GET request to "/users/status/info", placed in Server.http.impl but built like the
 * other FunEmptyRequest types.
 */
using Scripts.Server.http.impl;

namespace Server.http.impl {
    public class FunUserStatusInfoRequest : FunEmptyRequest {
        public override RequestMethod GetRequestMethod() {
            return RequestMethod.Get;
        }

        public override string GetRequestPath() {
            return "/users/status/info";
        }
    }
}
