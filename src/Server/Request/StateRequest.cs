using System.Collections.Generic;
using Server.http;

namespace Server.Request
{
	/// <summary>
	/// Opens a slot: the game server makes it the user's current game and answers with its bet
	/// settings (SlotStateResponse). The later game actions play this slot.
	/// </summary>
	public sealed class StateRequest : BaseGameRequest
	{
		private readonly string _slotName;

		public StateRequest(string slotName)
		{
			_slotName = slotName;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("action", "state"),
				new HttpRequestParam("game", _slotName)
			};
		}

		public override string ToString()
		{
			return string.Format("Action: state, Game: {0}", _slotName);
		}
	}
}
