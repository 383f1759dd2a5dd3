using System.Collections.Generic;
using Server.http;

namespace Server.Request.Game
{
	/// <summary>
	/// One step of the current slot's bonus game (BonusResponse): "safe" or "door", as the
	/// bonus screen asks.
	/// </summary>
	public sealed class BonusGameRequest : BaseGameRequest
	{
		private readonly string _step;

		public BonusGameRequest(string step)
		{
			_step = step;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("action", "bonus"),
				new HttpRequestParam("step", _step)
			};
		}

		public override string ToString()
		{
			return string.Format("Action: bonus, Step: {0}", _step);
		}
	}
}
