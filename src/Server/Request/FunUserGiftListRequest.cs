/*
 * Parameterless GET request to "/gift/list", built on FunEmptyRequest, which supplies everything
 * besides the method and path.
 */
using Scripts.Server.http.impl;
using Server.http;

namespace Server.Request {
    public class FunUserGiftListRequest : FunEmptyRequest {
        public override RequestMethod GetRequestMethod() {
            return RequestMethod.Get;
        }

        public override string GetRequestPath() {
            return "/gift/list";
        }
    }
}
