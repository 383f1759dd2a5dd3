/*
 * Bet request whose path ends with the slot name passed to its constructor; for example, "pirate"
 * gives "/game/safe/pirate".
 */
namespace Server.Request {
    public class FunSafeGameRequest : FunBetRequest {
        public FunSafeGameRequest(string slotName) : base(slotName) { }

        public override string GetRequestPath() {
            return string.Format("/game/safe/{0}", _slotName);
        }
    }
}
