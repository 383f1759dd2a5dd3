using System;
using System.Collections.Generic;

namespace Server.http
{
	/// <summary>
	/// What HttpClient needs to send one request: address, form fields, verb, and the optional
	/// cookies, headers and timeouts (whole seconds).
	/// </summary>
	public interface IHttpRequest
	{
		Uri RequestUri { get; }

		IList<HttpRequestParam> RequestParams { get; }

		RequestMethod RequestMethod { get; }

		IList<Cookies> Cookies { get; }

		IDictionary<string, string> Headers { get; }

		short? TimeOut { get; }

		short? ConnectionTimeOut { get; }

		/// <summary>
		/// Name of the request class, used in logs and to recognise downloads.
		/// </summary>
		string ClassName { get; }
	}
}
