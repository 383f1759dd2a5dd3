using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Tops up the demo (fun) balance by the amount bought in the demo cashier.
	/// </summary>
	public sealed class FunBalanceRequest : BaseRequest
	{
		private readonly int _amount;

		public FunBalanceRequest(int amount)
		{
			_amount = amount;
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
			return "/v2/user/balance/fun.json";
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("amount", _amount)
			};
		}

		public override string ToString()
		{
			return string.Format("Amount: {0}", _amount);
		}
	}
}
