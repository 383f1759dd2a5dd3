using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Asks for a pay-out to a phone account. It is posted to the path whose GET lists the
	/// pay-outs (CashierOutHistoryRequest).
	/// </summary>
	public class CashierOutRequest : BaseRequest
	{
		public CashierOutRequest()
		{
		}

		/// <summary>
		/// Pay-out method: "qiwi", "mk" or "sms".
		/// </summary>
		public string MethodType { get; set; }

		public string Number { get; set; }

		public int Sum { get; set; }

		public string Currency { get; set; }

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
			return "/cashier/cashout.json";
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("method", MethodType ?? string.Empty),
				new HttpRequestParam("number", Number ?? string.Empty),
				new HttpRequestParam("sum", Sum),
				new HttpRequestParam("currency", Currency ?? string.Empty)
			};
		}

		public override string ToString()
		{
			return string.Format("MethodType: {0}, Number: {1}, Sum: {2}, Currency: {3}", MethodType, Number, Sum, Currency);
		}
	}
}
