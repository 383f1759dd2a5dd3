/*
 * Adds three optional values to the spin reply: CardForDouble, FreeGame and ScatterWin, each of
 * which stays null when the reply leaves it out.
 */
namespace Server.Response.Spin {
    public class FunBasicSpinResponse : FunAbstractSpinResponse {
        public int? CardForDouble { get; set; }

        public int? FreeGame { get; set; }

        public long? ScatterWin { get; set; }

        public override string ToString() {
            return base.ToString() + string.Format("CardForDouble: {0}, FreeGame: {1}, ScatterWin: {2}", this.CardForDouble, this.FreeGame, this.ScatterWin);
        }
    }
}
