using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request.Common.Livetex
{
	/// <summary>
	/// The chat messages newer than FromID, the last message id the client has
	/// (LivetexListMessageResponse). Like the history GETs, the id is both in the query and a
	/// request param.
	/// </summary>
	public sealed class LivetexCheckTextMessageRequest : BaseRequest
	{
		public LivetexCheckTextMessageRequest()
		{
		}

		public long FromID { get; set; }

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Get;
		}

		public override string GetRequestPath()
		{
			return string.Format("/livetex/messages.json?from_id={0}", FromID);
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("from_id", FromID.ToString(System.Globalization.CultureInfo.InvariantCulture))
			};
		}

		public override string ToString()
		{
			return string.Format("FromID: {0}", FromID);
		}
	}
}
