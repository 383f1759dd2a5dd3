/*
 * Adds an array of wild positions to the basic free-spin reply and to its log text.
 */
namespace Server.Response.FreeSpin {
    public class FunQueenOfHeartsFreeSpinResponse : FunBasicFreeSpinResponse {
        public int[] WildPositions { get; set; }

        public override string ToString() {
            return base.ToString() + string.Format("WildPositions: {0}", this.WildPositions.Array2Str());
        }
    }
}
