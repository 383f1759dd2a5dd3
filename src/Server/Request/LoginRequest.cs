/*
 * POSTs credentials to the login path: a password plus exactly one identifier, chosen when the
 * parameters are built. An e-mail address is used when set; otherwise the device id is used.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Server.http.impl;
using Server.http;

namespace Server.Request
{
	public sealed class LoginRequest : BaseRequest
	{
		private string _email;
		private string _udid;
		private string _password;
		
		public LoginRequest()
		{
		}
		
		public string Email {
			set {
				_email = value;
			}
		}
		
		public string Udid {
			set {
				_udid = value;
			}
		}
		
		public string Password {
			set {
				_password = value;
			}
		}

		public override RequestMethod GetRequestMethod()
		{		
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
		   return "/v2/user/login.json";
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
		   List<HttpRequestParam> requestParams = new List<HttpRequestParam> ();
		   requestParams.Add (new HttpRequestParam ("password", _password));
			
		   // Empty and null e-mail both count as absent: with email "" and udid "u1" the list is
		   // password, then udid=u1. If both are empty, the udid entry carries whatever udid
		   // holds, possibly null.
		   bool hasEmail = !string.IsNullOrEmpty(_email);
		   requestParams.Add (new HttpRequestParam (hasEmail ? "email" : "udid", hasEmail ? _email : _udid));		   
			
		   return requestParams;
		}
		
		/// <summary>
		/// The password is masked in the log text, while the two identifiers are printed.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("Email: {0}, UDID: {1}, Password: ***", _email, _udid);
		}
	}
}
