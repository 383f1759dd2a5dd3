using System.Collections.Generic;
using Server.http;

namespace Scripts.Slots.Fun.Server.http.impl
{
	/// <summary>
	/// Base of the requests of the demo (fun) REST API: the verb, the path and the form fields.
	/// Unlike BaseRequest, no "fields" param is added.
	/// </summary>
	public abstract class FunBaseRequest
	{
		protected FunBaseRequest()
		{
		}

		public abstract RequestMethod GetRequestMethod();

		public abstract string GetRequestPath();

		public abstract IList<HttpRequestParam> CreateRequestParams();
	}
}
