using System;
using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Settings of one payment method (CashierSettingData) in the given currency. Like the
	/// history requests, the GET carries its params both in the query and as request params.
	/// </summary>
	public sealed class CashierSettingRequest : BaseRequest
	{
		public CashierSettingRequest()
		{
		}

		/// <summary>
		/// Payment method: "cc", "qiwi", "mk" or "sms".
		/// </summary>
		public string SysName { get; set; }

		public string Currency { get; set; }

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Get;
		}

		public override string GetRequestPath()
		{
			return string.Format("/cashier/setting.json?sysname={0}&currency={1}",
				Uri.EscapeDataString(SysName ?? string.Empty), Uri.EscapeDataString(Currency ?? string.Empty));
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("sysname", SysName ?? string.Empty),
				new HttpRequestParam("currency", Currency ?? string.Empty)
			};
		}

		public override string ToString()
		{
			return string.Format("SysName: {0}, Currency: {1}", SysName, Currency);
		}
	}
}
