using System.Collections.Generic;
using Server.http;

namespace Server.Request.Game
{
	/// <summary>
	/// Risks the last win (FiveCardsDoubleResponse). In the five-card double the player's pick
	/// is sent as "card" (1-4; the dealer's card is 0); the red/black double sends no card.
	/// </summary>
	public sealed class CardDoubleRequest : BaseGameRequest
	{
		private readonly int? _cardNum;

		public CardDoubleRequest()
		{
		}

		public CardDoubleRequest(int cardNum)
		{
			_cardNum = cardNum;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			List<HttpRequestParam> requestParams = new List<HttpRequestParam> {
				new HttpRequestParam("action", "double")
			};

			if (_cardNum.HasValue)
			{
				requestParams.Add(new HttpRequestParam("card", _cardNum.Value));
			}

			return requestParams;
		}

		public override string ToString()
		{
			return string.Format("Action: double, Card: {0}", _cardNum);
		}
	}
}
