using System;
using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Cancels a pending pay-out by its id. The DELETE carries the id both in the query and as
	/// a request param, like the history GETs.
	/// </summary>
	public sealed class DeleteOutCashierRequest : BaseRequest
	{
		private readonly string _id;

		public DeleteOutCashierRequest(string id)
		{
			_id = id;
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Delete;
		}

		public override string GetRequestPath()
		{
			return string.Format("/cashier/cashout.json?id={0}", Uri.EscapeDataString(_id ?? string.Empty));
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("id", _id ?? string.Empty)
			};
		}

		public override string ToString()
		{
			return string.Format("Id: {0}", _id);
		}
	}
}
