/*
 * Holds one winning line's result and formats its line, amount and Risk flag as text.
 */
namespace DalveRa
{
	public struct WMWinInfo
	{
		public int line;
		public int index;
		public int[] symbols;
		public double amount;
		public int winLinesCount;
		public bool Risk;


		public override string ToString ()
		{
			return base.ToString () + "[ line: " + line + " amount=" + amount + " Risk=" + Risk + " ]";
		}
	}
}
