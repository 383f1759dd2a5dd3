using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Stores the install referrer of the user, under the names RegisterRequest uses: "r", or
	/// "track_id" when the value is a partner's tracking id.
	/// </summary>
	public sealed class ChangeReferrerRequest : BaseRequest
	{
		private readonly string _referrer;
		private readonly bool _sendTrackId;

		public ChangeReferrerRequest(string referrer, bool sendTrackId)
		{
			_referrer = referrer;
			_sendTrackId = sendTrackId;
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
			return "/v2/user/referrer.json";
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam(_sendTrackId ? "track_id" : "r", _referrer)
			};
		}

		public override string ToString()
		{
			return string.Format("Referrer: {0}, SendTrackId: {1}", _referrer, _sendTrackId);
		}
	}
}
