using System.Collections.Generic;
using Server.http;

namespace Server.Request.Game
{
	/// <summary>
	/// One spin of the current slot. Lines and the bet per line start as the current game's
	/// (GameState.CurrentGame); the server takes lines x bet from the balance.
	/// </summary>
	public sealed class SpinRequest : BaseGameRequest
	{
		public SpinRequest()
		{
			Lines = DalveRa.GameState.CurrentGame.Lines;
			Bet = DalveRa.GameState.CurrentGame.Bet;
		}

		public int Lines { get; set; }

		/// <summary>
		/// Bet per line.
		/// </summary>
		public int Bet { get; set; }

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("action", "spin"),
				new HttpRequestParam("lines", Lines),
				new HttpRequestParam("bet", Bet)
			};
		}

		public override string ToString()
		{
			return string.Format("Action: spin, Lines: {0}, Bet: {1}", Lines, Bet);
		}
	}
}
