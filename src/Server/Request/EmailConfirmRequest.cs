using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Asks the server to send the confirmation mail to the user's e-mail.
	/// </summary>
	public sealed class EmailConfirmRequest : EmptyRequest
	{
		public EmailConfirmRequest()
		{
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
			return "/v2/user/email/confirm.json";
		}
	}
}
