/*
 * Reply for a garage free-game step. Coef and Item are nullable, so a missing value stays null,
 * while Scores and Life always hold a number that defaults to 0.
 */
using Server.Response.Spin;
using Server.Response.User;

namespace Server.Response {
    public class FunGarageFreeGameResponse {
        public int? Coef { get; set; }

        public int Scores { get; set; }

        public int Life { get; set; }

        public int? Item { get; set; }

        public FunUserResponse User { get; set; }

        public FunNextLvData NextLvData { get; set; }

        public override string ToString() {
            return string.Format("Coef: {0}, Scores: {1}, Life: {2}, Item: {3}, User: {4}, NextLvData: {5}", this.Coef, this.Scores, this.Life, this.Item, this.User, this.NextLvData);
        }
    }
}
