using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Settings of every payment method, keyed by the method's sys name (CashierSettingData values).
	/// </summary>
	public sealed class CashierSettingsRequest : EmptyRequest
	{
		public CashierSettingsRequest()
		{
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Get;
		}

		public override string GetRequestPath()
		{
			return "/cashier/settings.json";
		}
	}
}
