/*
 * Describes a POST to "/game.json" with an empty parameter list and no "fields" entry, since a
 * null GetRequiredFields makes BaseRequest skip it.
 */
using Server.http;
using Server.http.impl;
using System.Collections.Generic;

namespace Server.Request
{
	public class BaseGameRequest : BaseRequest
	{
		public BaseGameRequest()
		{
		}
						
		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Post;
		}

		protected override List<HttpRequestParam> CreateRequestParams ()
		{
			return new List<HttpRequestParam> ();
		}

		public override string GetRequestPath ()
		{
			return "/game.json";
		}

		protected override string GetRequiredFields ()
		{
			return null;
		}
	}
}
