/*
 * Base for parameterless requests: the sealed override always returns an empty list, and a null
 * fields value adds nothing.
 */
using System.Collections.Generic;

namespace Server.http.impl
{
	public abstract class EmptyRequest : BaseRequest
	{
		protected EmptyRequest()
		{
		}
		
		protected sealed override List<HttpRequestParam> CreateRequestParams ()
		{
			return new List<HttpRequestParam> ();
		}

		protected override string GetRequiredFields ()
		{
			return null;
		}
	}
}
