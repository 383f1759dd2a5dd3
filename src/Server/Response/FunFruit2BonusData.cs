/*
 * Standalone bonus-data record with symbol, winning-position and score arrays plus an int offset;
 * it mirrors the nested FunFruit2FreeSpinResponse.Fruit2BonusData member for member.
 */
namespace Server.Response {
    public class FunFruit2BonusData {
        public int[] Symbols { get; set; }

        public int Offset { get; set; }

        public int[] WinSymbolsPositions { get; set; }

        public int[] Scores { get; set; }

        public override string ToString() {
            return string.Format("Symbols: {0}, Offset: {1}, WinSymbolsPositions: {2}, Scores: {3}", this.Symbols.Array2Str(), this.Offset, this.WinSymbolsPositions.Array2Str(), this.Scores.Array2Str());
        }
    }
}
