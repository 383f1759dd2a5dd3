/*
 * Reply for a step of a fruit free game, with middle symbols, a shift, scores and a Life value. It
 * also carries the updated user and next-level data from the Spin and User namespaces.
 */
using Server.Response.Spin;
using Server.Response.User;

namespace Server.Response {
    public class FunFruitFreeGameResponse {
        public int[] MidSymbols { get; set; }

        public int Shift { get; set; }

        public int Scores { get; set; }

        public int Life { get; set; }

        public FunUserResponse User { get; set; }

        public FunNextLvData NextLvData { get; set; }

        public override string ToString() {
            return string.Format("MidSymbols: {0}, Shift: {1}, Scores: {2}, Life: {3}, User: {4}, NextLvData: {5}", this.MidSymbols.Array2Str(), this.Shift, this.Scores, this.Life, this.User, this.NextLvData);
        }
    }
}
