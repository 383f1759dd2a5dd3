/*
 * Reel outcome of a spin, held as int arrays: symbols, win lines, their lengths and scores. Scores
 * is a public field, which Json.NET fills as well.
 */
using Server.Response.Status;
using Server.Response.User;
using Newtonsoft.Json;

namespace Server.Response.Spin
{
	public class FunSpinData
	{
		public int[] Symbols { get; set; }
		public int[] WinLines { get; set; }
		public int[] WinLinesLength { get; set; }
		public int[] Scores;

		public override string ToString ()
		{
			return string.Format ("Symbols: {0}, WinLines: {1}, WinLinesLength: {2}, Scores: {3}", Symbols.Array2Str(), WinLines.Array2Str(), WinLinesLength.Array2Str(), Scores.Array2Str());
		}
	}
}
