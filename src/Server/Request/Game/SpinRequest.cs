using System.Collections.Generic;
using Server.http;

namespace Server.Request.Game
{
	/// <summary>
	/// One spin of the current slot with the current game's lines and bet per line
	/// (GameState.CurrentGame); the server takes lines x bet from the balance.
	/// </summary>
	public sealed class SpinRequest : BaseGameRequest
	{
		private readonly double _bet;

		public SpinRequest()
		{
			Lines = DalveRa.GameState.CurrentGame.Lines;
			_bet = DalveRa.GameState.CurrentGame.Bet;
		}

		public int Lines { get; private set; }

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("action", "spin"),
				new HttpRequestParam("lines", Lines),
				new HttpRequestParam("bet", _bet)
			};
		}

		public override string ToString()
		{
			return string.Format("Action: spin, Lines: {0}, Bet: {1}", Lines, _bet);
		}
	}
}
