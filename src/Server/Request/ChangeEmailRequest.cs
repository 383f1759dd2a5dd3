/*
 * Posts the given e-mail as the single form field "email" to the user e-mail path. The value is
 * fixed in the constructor, so each new address needs a new request.
 */
using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Changes the user's e-mail; the reply echoes it (ChangeEmailResponse).
	/// </summary>
	public sealed class ChangeEmailRequest : BaseRequest
	{
		private readonly string _email;

		public ChangeEmailRequest(string email)
		{
			// The value is neither trimmed nor checked here. A null e-mail goes into the param as
			// null, not as an empty string.
			_email = email;
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
			return "/v2/user/email.json";
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("email", _email)
			};
		}

		public override string ToString()
		{
			return string.Format("Email: {0}", _email);
		}
	}
}
