using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// The user's account with its balances (BalanceData).
	/// </summary>
	public sealed class BalanceRequest : EmptyRequest
	{
		public BalanceRequest()
		{
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Get;
		}

		public override string GetRequestPath()
		{
			return "/v2/user/balance.json";
		}
	}
}
