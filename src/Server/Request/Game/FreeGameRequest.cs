using System.Collections.Generic;
using Server.http;

namespace Server.Request.Game
{
	/// <summary>
	/// One free spin of the current slot, played with the lines and bet of the spin that won it.
	/// The reply is a FreeSpinResponse, or a FruitFreeGameResponse for the "fruit" slot.
	/// </summary>
	public sealed class FreeGameRequest : BaseGameRequest
	{
		public FreeGameRequest()
		{
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("action", "freespin")
			};
		}

		public override string ToString()
		{
			return "Action: freespin";
		}
	}
}
