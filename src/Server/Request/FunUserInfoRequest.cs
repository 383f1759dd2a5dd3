/*
 * Parameterless GET request to "/users/info", built on FunEmptyRequest, which supplies everything
 * besides the method and path.
 */
using Scripts.Server.http.impl;
using Server.http;

namespace Server.Request {
    public class FunUserInfoRequest : FunEmptyRequest {
        public override RequestMethod GetRequestMethod() {
            return RequestMethod.Get;
        }

        public override string GetRequestPath() {
            return "/users/info";
        }
    }
}
