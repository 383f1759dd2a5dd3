/*
 * Carries the email address the server returns after an email change request.
 */
using Newtonsoft.Json;

namespace Server.Response
{
	public class ChangeEmailResponse
	{
		[JsonProperty(PropertyName = "email")]
		public string Email;

		public ChangeEmailResponse()
		{
		}

		public override string ToString()
		{
			return string.Format("Email: {0}", Email);
		}
	}
}
