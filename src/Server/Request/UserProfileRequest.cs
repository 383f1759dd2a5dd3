using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// The logged-in user's profile with its contacts (UserProfile).
	/// </summary>
	public sealed class UserProfileRequest : EmptyRequest
	{
		public UserProfileRequest()
		{
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Get;
		}

		public override string GetRequestPath()
		{
			return "/v2/user/profile.json";
		}
	}
}
