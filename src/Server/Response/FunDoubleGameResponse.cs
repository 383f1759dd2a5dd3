/*
 * Result of a double game round: the new balance, the win, the cards shown, and a next dealer card
 * that stays null when absent.
 */
namespace Server.Response {
    public class FunDoubleGameResponse {
        public long Balance { get; set; }

        public int Win { get; set; }

        public int[] Cards { get; set; }

        public int? NextDealerCard { get; set; }

        public override string ToString() {
            return string.Format("Balance: {0}, Win: {1}, Cards: {2}, NextDealerCard: {3}", this.Balance, this.Win, this.Cards.Array2Str(), this.NextDealerCard);
        }
    }
}
