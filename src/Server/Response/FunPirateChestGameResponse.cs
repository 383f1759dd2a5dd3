/*
 * Reply for a pirate chest game step. Scores and Life default to 0, Coef is nullable, and the
 * updated user and next-level data come with them.
 */
using Server.Response.Spin;
using Server.Response.User;

namespace Server.Response {
    public class FunPirateChestGameResponse {
        public int Scores { get; set; }

        public int? Coef { get; set; }

        public int Life { get; set; }

        public FunUserResponse User { get; set; }

        public FunNextLvData NextLvData { get; set; }

        public override string ToString() {
            return string.Format("Scores: {0}, Coef: {1}, Life: {2}, User: {3}, NextLvData: {4}", this.Scores, this.Coef, this.Life, this.User, this.NextLvData);
        }
    }
}
