/*
 * Per-slot state reply with a list of bet values as longs, a DefaultBet int and an ExpMultiplier
 * int.
 */
using System.Collections.Generic;

namespace Server.Response {
    public class FunStateResponse {
        public IList<long> Bets { get; set; }

        public int DefaultBet { get; set; }

        public int ExpMultiplier { get; set; }

        public override string ToString() {
            return string.Format("Bets: {0}, DefaultBet: {1}, ExpMultiplier: {2}", this.Bets.List2Str(","), this.DefaultBet, this.ExpMultiplier);
        }
    }
}
