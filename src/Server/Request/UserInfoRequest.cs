using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// The logged-in user: id, profile, account, level and current bonus (UserInfoData).
	/// </summary>
	public sealed class UserInfoRequest : EmptyRequest
	{
		public UserInfoRequest()
		{
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Get;
		}

		public override string GetRequestPath()
		{
			return "/v2/user/info.json";
		}
	}
}
