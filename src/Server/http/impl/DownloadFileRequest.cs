/*
 * Request description for fetching a file from a full URL given as a string; new Uri throws on
 * text that is not an absolute URI. Only the URI is set here, so RequestParams stays null and
 * HttpClient adds no fields. The method keeps the enum's default value, and the caller may set
 * cookies, headers and timeouts.
 */
using System;
using System.Collections.Generic;

namespace Server.http.impl
{
	public class DownloadFileRequest:IHttpRequest
	{
		public DownloadFileRequest (string url)
		{
			RequestUri = new Uri(url);
		}
		#region IHttpRequest implementation
		public Uri RequestUri {
			get;
			private set;
		}
		public System.Collections.Generic.IList<HttpRequestParam> RequestParams {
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
		public System.Collections.Generic.IDictionary<string, string> Headers {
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
		/// BaseResponseHandler compares against this name to skip logging the body.
		/// </summary>
		public string ClassName {
			get {
				return "DownloadFileRequest";
			}
		}
		#endregion
		public override string ToString ()
		{
			return string.Format ("URL {0}: [{1}], Cookies: {2}\n, ConnectionTimeOut: {3}\n, TimeOut: {4}\n, Headers: {5}\n",
				this.RequestMethod,
				RequestUri,
				this.Cookies,
				ConnectionTimeOut,
				TimeOut,
				StringUtil.Dic2Str(Headers));
		}
	}
}
