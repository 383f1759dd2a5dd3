using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Checks that the API answers (PingData).
	/// </summary>
	public sealed class PingRequest : EmptyRequest
	{
		public PingRequest()
		{
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Get;
		}

		public override string GetRequestPath()
		{
			return "/ping.json";
		}
	}
}
