using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// The logged-in user's personal data (UserData); SetUserDataRequest writes it.
	/// </summary>
	public sealed class UserDataRequest : EmptyRequest
	{
		public UserDataRequest()
		{
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Get;
		}

		public override string GetRequestPath()
		{
			return "/v2/user/data.json";
		}
	}
}
