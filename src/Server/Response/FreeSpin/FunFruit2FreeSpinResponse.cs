/*
 * Free-spin reply whose bonus data is a list of Fruit2BonusData entries, each holding symbol,
 * winning-position and score arrays plus an offset. Beside the common fields it also carries
 * nullable FreeGame and CardForDouble values.
 */
using System.Collections.Generic;

namespace Server.Response.FreeSpin {
    public class FunFruit2FreeSpinResponse : FunAbstractFreeSpinResponse {
        public int? FreeGame { get; set; }

        public int? CardForDouble { get; set; }

        public IList<Fruit2BonusData> BonusData { get; set; }

        /// <summary>
        /// Has the same four members as the top-level FunFruit2BonusData type, but it is a distinct
        /// nested class, so a value of one cannot be assigned to the other.
        /// </summary>
        public class Fruit2BonusData {
            public int[] Symbols { get; set; }

            public int Offset { get; set; }

            public int[] WinSymbolsPositions { get; set; }

            public int[] Scores { get; set; }

            public override string ToString() {
                return string.Format("Symbols: {0}, Offset: {1}, WinSymbolsPositions: {2}, Scores: {3}", this.Symbols.Array2Str(), this.Offset, this.WinSymbolsPositions.Array2Str(), this.Scores.Array2Str());
            }
        }

        public override string ToString() {
            return base.ToString() + string.Format("FreeGame: {0}, CardForDouble: {1}, BonusData: {2}", this.FreeGame, this.CardForDouble, this.BonusData.List2Str(","));
        }
    }
}
