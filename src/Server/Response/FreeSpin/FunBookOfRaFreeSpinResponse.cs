/*
 * Extends the basic free-spin reply with a non-nullable int FgScores, an int array FreeLines and a
 * nullable WildBonus.
 */
namespace Server.Response.FreeSpin {
    public class FunBookOfRaFreeSpinResponse : FunBasicFreeSpinResponse {
        public int FgScores { get; set; }

        public int[] FreeLines { get; set; }

        public int? WildBonus { get; set; }

        public override string ToString() {
            return base.ToString() + string.Format("FgScores: {0}, FreeLines: {1}, WildBonus: {2}", this.FgScores, this.FreeLines.Array2Str(), this.WildBonus);
        }
    }
}
