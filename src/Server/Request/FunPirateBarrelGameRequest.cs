/*
 * Bet request that targets "/game/superBarrel/pirate"; everything else comes from FunBetRequest.
 */
namespace Server.Request {
    public class FunPirateBarrelGameRequest : FunBetRequest {
        public override string GetRequestPath() {
            return "/game/superBarrel/pirate";
        }
    }
}
