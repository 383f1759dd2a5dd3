/*
 * POSTs an e-mail address to the password restore path as contact, with contact_type "email".
 * Email has a private getter, so outside code can only set it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Server.http.impl;
using Server.http;

namespace Server.Request
{
	public class RestorePasswordRequest : BaseRequest
	{
		public RestorePasswordRequest ()
		{
		}
		
		public string Email {
			private get;
			set;
		}
						
		public override RequestMethod GetRequestMethod()
		{		
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
		   return "/user/password/restore.json";
		}

		protected override string GetRequiredFields()
		{
			// An empty string is not null, so BaseRequest still appends a "fields" entry with an
			// empty value.
			return string.Empty;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
		   List<HttpRequestParam> requestParams = new List<HttpRequestParam> {
		          new HttpRequestParam ("contact_type", "email"),
		          new HttpRequestParam ("contact", Email)
		          };
			
		   return requestParams;
		}
		
		public override string ToString ()
		{
			return string.Format ("Email: {0}", Email);
		}
	}
}
