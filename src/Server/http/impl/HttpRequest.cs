/*
 * Snapshot of a BaseRequest ready for HttpClient: the constructor reads the path, parameters and
 * method once, so later changes to the source request are not seen. The caller sets cookies,
 * headers and timeouts separately.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Server.http.impl;

namespace Server.http.impl
{
	public sealed class HttpRequest : IHttpRequest
	{
		public HttpRequest (BaseRequest request, string domaintUri)
		{
			// Plain string concatenation: domain "D" and path "/game.json" give "D/game.json", and
			// no separator is added between them.
			RequestUri = new Uri(domaintUri + request.GetRequestPath());	
			RequestParams = request.GetRequestParams();		
			RequestMethod = request.GetRequestMethod();
			// The runtime type name travels into HttpResponse for logging and for name checks in
			// the handler.
			ClassName = request.GetType().Name;
		}
		
		public string ClassName {
			get;
			private set;
		}

		public Uri RequestUri {
			get;
			private set;
		}
		
		public IList<HttpRequestParam> RequestParams {
			get;
			private set;
		}
		
		public RequestMethod RequestMethod {
			get;
			private set;
		}
		
		public IList<Cookies> Cookies {
			get;
			set;
		}
		
		public IDictionary<string, string> Headers {
			get;
			set;
		}
		
		public short? TimeOut {
			get;
			set;
		}
		
		public short? ConnectionTimeOut {
			get;
			set;
		}  

		/// <summary>
		/// Joins parameters as "a=1&amp;b=2" with no leading "?", for log output.
		/// </summary>
		public string RequestParamsToStr() {
			StringBuilder str = new StringBuilder();
			
			int length = RequestParams.Count;
			for (int i = 0; i < length; i++) {			
				str.Append(RequestParams[i].ToString());
				if (i != length - 1) {
					str.Append("&");
				}
			}		
			
			return str.ToString();
		}

		public override string ToString ()
		{
			return string.Format ("URL {0}: [{1}], Request: {2}\n, Cookies: {3}\n, ConnectionTimeOut: {4}\n, TimeOut: {5}\n, Headers: {6}\n",
				RequestMethod,
				RequestUri,
				RequestParamsToStr(),
				Cookies,
				ConnectionTimeOut,
				TimeOut,
				StringUtil.Dic2Str(Headers));
		}
	}
}
