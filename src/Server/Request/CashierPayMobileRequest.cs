using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Deposit from a phone account (mobile operator or QIWI). It is posted to the path the
	/// method's settings give as "action" (CashierSettingData.Action, e.g.
	/// "/cashier/pay/qiwi.json"); the reply is a CashierPayResponse.
	/// </summary>
	public sealed class CashierPayMobileRequest : BaseRequest
	{
		private readonly string _action;

		public CashierPayMobileRequest(string action)
		{
			_action = action;
		}

		/// <summary>
		/// Phone number in its short form (digits only).
		/// </summary>
		public string Number { get; set; }

		/// <summary>
		/// Whether the number is to be kept among the user's numbers; sent as 1 or 0.
		/// </summary>
		public bool SaveNumber { get; set; }

		public string Currency { get; set; }

		public int Sum { get; set; }

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
			return _action;
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("number", Number ?? string.Empty),
				new HttpRequestParam("save_number", SaveNumber ? 1 : 0),
				new HttpRequestParam("sum", Sum),
				new HttpRequestParam("currency", Currency ?? string.Empty)
			};
		}

		public override string ToString()
		{
			return string.Format("Action: {0}, Number: {1}, SaveNumber: {2}, Currency: {3}, Sum: {4}", _action, Number, SaveNumber, Currency, Sum);
		}
	}
}
