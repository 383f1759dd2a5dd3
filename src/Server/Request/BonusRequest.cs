using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// The user's obtained and available bonuses (BonusData).
	/// </summary>
	public sealed class BonusRequest : EmptyRequest
	{
		public BonusRequest()
		{
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Get;
		}

		public override string GetRequestPath()
		{
			return "/v3/bonus.json";
		}
	}
}
