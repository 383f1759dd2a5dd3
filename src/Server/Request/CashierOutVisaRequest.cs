using System.Collections.Generic;
using Server.http;

namespace Server.Request
{
	/// <summary>
	/// Asks for a pay-out to a bank card: CashierOutRequest's params (method "cc", the card number
	/// as Number) plus the card holder.
	/// </summary>
	public sealed class CashierOutVisaRequest : CashierOutRequest
	{
		public CashierOutVisaRequest()
		{
		}

		public string Cardholder { get; set; }

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			List<HttpRequestParam> requestParams = base.CreateRequestParams();
			requestParams.Add(new HttpRequestParam("cardholder", Cardholder ?? string.Empty));
			return requestParams;
		}

		public override string ToString()
		{
			return string.Format("{0}, Cardholder: {1}", base.ToString(), Cardholder);
		}
	}
}
