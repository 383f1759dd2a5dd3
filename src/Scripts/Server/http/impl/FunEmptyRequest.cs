using System.Collections.Generic;
using Scripts.Slots.Fun.Server.http.impl;
using Server.http;

namespace Scripts.Server.http.impl
{
	/// <summary>
	/// Base for fun requests that send no form fields; subclasses give the verb and the path.
	/// </summary>
	public abstract class FunEmptyRequest : FunBaseRequest
	{
		protected FunEmptyRequest()
		{
		}

		public sealed override IList<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam>();
		}
	}
}
