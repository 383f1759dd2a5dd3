/*
 * Describes a POST to /livetex/message.json whose only form field, "text", carries Text; the
 * caller sets Text before the params are built in CreateRequestParams.
 */
using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request.Common.Livetex
{
	/// <summary>
	/// Sends the user's chat message to the support operator (LivetexSendMessageResponse).
	/// </summary>
	public sealed class LivetexSendMessageRequest : BaseRequest
	{
		public LivetexSendMessageRequest()
		{
		}

		public string Text { get; set; }

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
			return "/livetex/message.json";
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			// A null Text is sent as an empty "text" field rather than left out, so the field is
			// always present.
			return new List<HttpRequestParam> {
				new HttpRequestParam("text", Text ?? string.Empty)
			};
		}

		public override string ToString()
		{
			return string.Format("Text: {0}", Text);
		}
	}
}
