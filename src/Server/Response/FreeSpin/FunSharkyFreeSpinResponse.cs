/*
 * Adds an int array FgScores to the basic free-spin reply, where BookOfRa instead has a single
 * int.
 */
namespace Server.Response.FreeSpin {
    public class FunSharkyFreeSpinResponse : FunBasicFreeSpinResponse {
        public int[] FgScores { get; set; }

        public override string ToString() {
            return base.ToString() + string.Format("FgScores: {0}", this.FgScores.Array2Str());
        }
    }
}
