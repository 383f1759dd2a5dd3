/*
 * Adds nullable FreeGame and ScatterWin values to the common free-spin reply; both stay null when
 * the reply omits them.
 */
namespace Server.Response.FreeSpin {
    public class FunBasicFreeSpinResponse : FunAbstractFreeSpinResponse {
        public int? FreeGame { get; set; }

        public long? ScatterWin { get; set; }

        public override string ToString() {
            return base.ToString() + string.Format("FreeGame: {0}, ScatterWin: {1}", this.FreeGame, this.ScatterWin);
        }
    }
}
