using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Deposit by bank card. It is posted to the path the card method's settings give as
	/// "action" (CashierSettingData.Action, e.g. "/cashier/pay/cc.json"). The reply
	/// (CashierPayResponse) gives the payment page to open under "goto", or none for a rebill
	/// of a saved card.
	/// </summary>
	public sealed class CashierPayCardRequest : BaseRequest
	{
		private readonly string _action;

		public CashierPayCardRequest(string action)
		{
			_action = action;
		}

		/// <summary>
		/// A saved card number to bill again; null for a new card, which is then not sent.
		/// </summary>
		public string Card { get; set; }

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
			List<HttpRequestParam> requestParams = new List<HttpRequestParam> {
				new HttpRequestParam("sum", Sum),
				new HttpRequestParam("currency", Currency ?? string.Empty)
			};

			if (!string.IsNullOrEmpty(Card))
			{
				requestParams.Add(new HttpRequestParam("card", Card));
			}

			return requestParams;
		}

		public override string ToString()
		{
			return string.Format("Action: {0}, Card: {1}, Currency: {2}, Sum: {3}", _action, Card, Currency, Sum);
		}
	}
}
