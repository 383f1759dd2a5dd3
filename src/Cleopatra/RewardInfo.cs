using System.Collections.Generic;

namespace Cleopatra
{
    /// <summary>
    /// Cleopatra's symbols (1 to 13; 12 is the wild, 13 the book scatter): how many reels a
    /// symbol must cover to pay. The low cards (1-5) and the book need three, the pictures and the
    /// wild two.
    /// </summary>
    public class RewardInfo
    {
        private readonly Dictionary<int, int> minLineLength = new Dictionary<int, int>
        {
            { 1, 3 }, { 2, 3 }, { 3, 3 }, { 4, 3 }, { 5, 3 },
            { 6, 2 }, { 7, 2 }, { 8, 2 }, { 9, 2 }, { 10, 2 }, { 11, 2 },
            { 12, 2 },
            { 13, 3 }
        };

        public int GetMinLineLength(int symbol)
        {
            return minLineLength[symbol];
        }
    }
}
