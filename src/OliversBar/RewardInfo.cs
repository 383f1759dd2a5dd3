/*
 * Holds a fixed payout table keyed by symbol id, with three or four multipliers per symbol, and
 * formats one symbol's column as a multi-line label scaled by a coefficient.
 */
using System.Collections.Generic;

namespace OliversBar
{
    public class RewardInfo
    {
        private Dictionary<int, List<int>> scoreRatio;
        private Dictionary<int, string> labels;
        public RewardInfo()
        {

            scoreRatio = new Dictionary<int, List<int>>()
        {
            {1, new List<int> {200, 50, 10}},
            {2, new List<int> {200, 50, 10}},
            {3, new List<int> {100, 25, 5}},
            {4, new List<int> {100, 25, 5}},
            {5, new List<int> {100, 25, 5}},
            {6, new List<int> {100, 25, 5, 2}},
            {7, new List<int> {500, 100, 15}},
            {8, new List<int> {500, 100, 15}},
            {9, new List<int> {5000, 500, 100, 5}},
            {10, new List<int> {1000, 200, 25}},
            {11, new List<int> {1000, 200, 25}},
            {12, new List<int> {500, 20, 5, 2}}
        };
        }



        /// <summary>
        /// A symbol id missing from the table throws KeyNotFoundException.
        /// </summary>
        public string GetInfoLabel(int symbol, int coef)
        {
            var values = scoreRatio[symbol];
            string result = string.Empty;
            for (int i = 0; i < values.Count; i++)
            {
                result += values[i] * coef;
                // Only index 3 skips the newline, so three-entry lists end with one; symbol 3 with
                // coef 2 gives "200\n50\n10\n".
                if (i != 3)
                {
                    result += "\n";
                }

            }
            return result;
        }
    }
}
