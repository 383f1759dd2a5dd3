/*
 * Reply for a safe-door free-game step. Coef, Life and StartDoor are nullable, so any of them may
 * be missing, while Scores is a plain int; the user and next-level data come with them.
 */
using Server.Response.Spin;
using Server.Response.User;

namespace Server.Response {
    public class FunSafeDoorFreeGameResponse {
        public int? Coef { get; set; }

        public int Scores { get; set; }

        public int? Life { get; set; }

        public int? StartDoor { get; set; }

        public FunUserResponse User { get; set; }

        public FunNextLvData NextLvData { get; set; }

        public override string ToString() {
            return string.Format("Coef: {0}, Scores: {1}, Life: {2}, StartDoor: {3}, User: {4}, NextLvData: {5}", this.Coef, this.Scores, this.Life, this.StartDoor, this.User, this.NextLvData);
        }
    }
}
