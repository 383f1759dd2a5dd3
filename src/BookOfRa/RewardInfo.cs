/*
 * Pay tables for symbols 1 to 10 and the text shown for them. Each list runs from five of a kind
 * downward, so its length sets the shortest winning run.
 */
using System.Collections.Generic;

namespace BookOfRa
{
	public class RewardInfo
	{
	    private const int scatter = 10;
		private Dictionary<int, List<int>> scoreRatio;
	    private Dictionary<int, string> labels;

		public RewardInfo ()
		{
		    // Symbols 1 to 5 and the scatter pay from 3 upward, and symbols 6 to 9 pay from 2
		    // upward. The scatter's payout is multiplied by the line count.
		    scoreRatio = new Dictionary<int, List<int>>
		    {
                { 1, new List<int>{100,25,5}},
                { 2, new List<int>{100,25,5}},
                { 3, new List<int>{100,25,5}},
                { 4, new List<int>{150,40,5}},
                { 5, new List<int>{150,40,5}},
				{ 6, new List<int>{750,100,30,5}},
				{ 7, new List<int>{750,100,30,5}},
                { 8, new List<int>{2000,400,40,5}},
                { 9, new List<int>{5000,1000,100,10}},
                { scatter, new List<int>{200,20,2}}
			};
		}

		/// <summary>
		/// Builds "count - payout" lines starting from 5. Example: symbol 4 with bet 2 gives 5 -
		/// 300, 4 - 80 and 3 - 10. An unknown symbol throws KeyNotFoundException from the
		/// dictionary.
		/// </summary>
		public string GetLabel(int symbol, double bet, int linesCount)
		{
			var ratios = scoreRatio[symbol];
			var label = string.Empty;
			for (int i = 0; i < ratios.Count; i++)
			{
				label += (5 - i);
				label += " - ";
				label += ratios[i] * bet * (symbol == scatter ? linesCount : 1);
				if (i != 3)
				{
					label += "\n";
				}
			}
			return label;
		}

        /// <summary>
        /// Gives the same payouts as GetLabel without the count prefix.
        /// </summary>
        public string GetInfoLabel(int symbol, double bet, int linesCount)
		{
			var ratios = scoreRatio[symbol];
			var label = string.Empty;
			for (int i = 0; i < ratios.Count; i++)
			{
				label += ratios[i] * bet * (symbol == scatter ? linesCount : 1);
				if (i != 3)
				{
					label += "\n";
				}
			}
			return label;
		}

		/// <summary>
		/// Four entries give 2 and three entries give 3.
		/// </summary>
		public int GetMinLineLength(int symbol)
		{
			return 6 - scoreRatio[symbol].Count;
		}
	}
}
