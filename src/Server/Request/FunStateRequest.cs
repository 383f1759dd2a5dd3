/*
 * Parameterless GET request whose path embeds the slot name given at construction; for example,
 * "fruit" yields "/game/state/fruit".
 */
using Scripts.Server.http.impl;
using Server.http;

namespace Server.Request {
    public class FunStateRequest : FunEmptyRequest {
        /// <summary>
        /// Only the constructor sets this, so each instance targets one slot for its whole life.
        /// </summary>
        private string _slotName;

        public FunStateRequest(string slotName) {
            this._slotName = slotName;
        }

        public override RequestMethod GetRequestMethod() {
            return RequestMethod.Get;
        }

        public override string GetRequestPath() {
            return string.Format("/game/state/{0}", this._slotName);
        }

        public override string ToString() {
            return string.Format("Slot name: {0}", this._slotName);
        }
    }
}
