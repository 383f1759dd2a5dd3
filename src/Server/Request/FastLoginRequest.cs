/*
 * POSTs to the same login path as LoginRequest but identifies the user by a key and a login
 * instead of a password. Both values go out as given, nulls included. No "fields" entry is added
 * because GetRequiredFields returns null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Server.http.impl;
using Server.http;

namespace Server.Request
{
	public sealed class FastLoginRequest : BaseRequest
	{
		private string _fKey;
		private string _login;
		
		public FastLoginRequest()
		{
		}
						
		public string FKey {
			set {
				_fKey = value;
			}
		}
		
		public string Login {
			set {
				_login = value;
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
		   // The order is fkey first, then login.
		   List<HttpRequestParam> requestParams = new List<HttpRequestParam> {
		          new HttpRequestParam ("fkey", _fKey),
		          new HttpRequestParam ("login", _login)
		          };
			
		   return requestParams;
		}
		
		public override string ToString ()
		{
			return string.Format ("FKey: {0}, Login: {1}", _fKey, _login);
		}
	}
}
