/*
 * Parameterless GET request to "/gift/v2/count", built on FunEmptyRequest, which supplies
 * everything besides the method and path.
 */
using Scripts.Server.http.impl;
using Server.http;

namespace Server.Request {
    public class FunUserGiftsCountRequest : FunEmptyRequest {
        public override RequestMethod GetRequestMethod() {
            return RequestMethod.Get;
        }

        public override string GetRequestPath() {
            return "/gift/v2/count";
        }
    }
}
