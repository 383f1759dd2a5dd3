namespace Server.Request {
    public class FunDoorGameRequest : FunBetRequest {
        public FunDoorGameRequest(string slotName) : base(slotName) { }

        /// <summary>
        /// The slot name given to the base becomes the last segment: slot "fruit" gives
        /// "/game/door/fruit".
        /// </summary>
        public override string GetRequestPath() {
            return string.Format("/game/door/{0}", _slotName);
        }
    }
}
