/*
 * Builds a POST to /support/message.json from four settable strings, each sent as a form field of
 * the same lowercase name; the caller fills the properties before the params are read.
 */
using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Sends the support form: the sender's name and e-mail, a subject from
	/// SupportSettingsRequest, and the message text.
	/// </summary>
	public sealed class SendSupportMessageRequest : BaseRequest
	{
		public SendSupportMessageRequest()
		{
		}

		public string Name { get; set; }

		public string Email { get; set; }

		public string Subject { get; set; }

		public string Text { get; set; }

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
			return "/support/message.json";
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			// Each null property goes out as an empty field, so all four keys are always present,
			// in the order name, email, subject, text.
			return new List<HttpRequestParam> {
				new HttpRequestParam("name", Name ?? string.Empty),
				new HttpRequestParam("email", Email ?? string.Empty),
				new HttpRequestParam("subject", Subject ?? string.Empty),
				new HttpRequestParam("text", Text ?? string.Empty)
			};
		}

		public override string ToString()
		{
			return string.Format("Name: {0}, Email: {1}, Subject: {2}, Text: {3}", Name, Email, Subject, Text);
		}
	}
}
