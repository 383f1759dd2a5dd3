/*
 * Reply for a pirate barrel game step, with scores, Life, a Dice value and a nullable Symbol, plus
 * the updated user and next-level data.
 */
using Server.Response.Spin;
using Server.Response.User;

namespace Server.Response {
    public class FunPirateBarrelGameResponse {

        public int Scores { get; set; }

        public int Life { get; set; }

        public int Dice { get; set; }

        /// <summary>
        /// Symbol is nullable, so null means the reply held no symbol.
        /// </summary>
        public int? Symbol { get; set; }

        public FunUserResponse User { get; set; }

        public FunNextLvData NextLvData { get; set; }

        public override string ToString() {
            return string.Format("Scores: {0}, Life: {1}, Dice: {2}, Symbol: {3}, User: {4}, NextLvData: {5}", this.Scores, this.Life, this.Dice, this.Symbol, this.User, this.NextLvData);
        }
    }
}
