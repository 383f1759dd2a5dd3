using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Asks for a pay-out to a bank card: CashierOutRequest's params plus the card holder.
	/// </summary>
	public sealed class CashierOutVisaRequest : BaseRequest
	{
		public CashierOutVisaRequest()
		{
		}

		/// <summary>
		/// Pay-out method, "cc" for a card.
		/// </summary>
		public string MethodType { get; set; }

		/// <summary>
		/// Card number.
		/// </summary>
		public string Number { get; set; }

		public int Sum { get; set; }

		public string Currency { get; set; }

		public string Cardholder { get; set; }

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
				new HttpRequestParam("currency", Currency ?? string.Empty),
				new HttpRequestParam("cardholder", Cardholder ?? string.Empty)
			};
		}

		public override string ToString()
		{
			return string.Format("MethodType: {0}, Number: {1}, Sum: {2}, Currency: {3}, Cardholder: {4}", MethodType, Number, Sum, Currency, Cardholder);
		}
	}
}
