/*
 * Parameterless GET request to "/slots/enabled", built on FunEmptyRequest.
 */
using Scripts.Server.http.impl;
using Server.http;

namespace Server.Request {
    public class FunSlotsListRequest : FunEmptyRequest {
        public override string GetRequestPath() {
            return "/slots/enabled";
        }

        public override RequestMethod GetRequestMethod() {
            return RequestMethod.Get;
        }
    }
}
