/*
 * Builds the POST that creates a user at "/v2/user.json". The parameter list mixes fixed entries
 * with setter values and picks a tracking field pair from the referral value. It also expands a
 * JSON object of tracking data into bracketed keys and gets "fields=accountCurrency" appended
 * through BaseRequest. Only Password can be read back.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Server.http.impl;
using Server.http;

namespace Server.Request
{
	public sealed class RegisterRequest : BaseRequest
	{
		private string _email;
		private string _password;
		private string _udid;
		private string _referral;
		private string _tr;
		private string _transactionId;
		private string _adId;
		
		public RegisterRequest()
		{
		}
		
		public string Email {
			set {
				_email = value;
			}
		}
		
		public string Password {
			get {
				return _password;
			}
			set {
				_password = value;
			}
		}
		
		public string Udid {
			set {
				_udid = value;
			}
		}
		
		public string Referral {
			set {
				_referral = value;
			}
		}
		
		public string Tr {
			set {
				_tr = value;
			}
		}
		
		public string TransactionId {
			set {
				_transactionId = value;
			}
		}
		
		public string AdId {
			set {
				_adId = value;
			}
		}

		public override RequestMethod GetRequestMethod()
		{		
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
		   return "/v2/user.json";
		}

		protected override string GetRequiredFields()
		{
			return "accountCurrency";
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
		   // Fixed values: login and contact are empty, contact_type is "email" and
		   // detect_currency is "1". Only password and udid come from setters.
		   List<HttpRequestParam> requestParams = new List<HttpRequestParam> {
		          new HttpRequestParam ("login", string.Empty),
		          new HttpRequestParam ("password", _password),		          
		          new HttpRequestParam ("contact", string.Empty),		          
		          new HttpRequestParam ("contact_type", "email"),		          
		          new HttpRequestParam ("udid", _udid),
		          new HttpRequestParam ("detect_currency", "1")
		          };
			
		   // One fixed referral string, compared case-insensitively, sends the transaction id as
		   // track_id with no r entry. Any other referral, null included, sends both r and
		   // transaction_id.
		   if(!string.IsNullOrEmpty(_referral) && _referral.Equals("vulkanpartner__", StringComparison.OrdinalIgnoreCase))
		   {
		   		requestParams.Add (new HttpRequestParam ("track_id", _transactionId));
		   }
		   else
		   {
			   requestParams.Add(new HttpRequestParam ("r", _referral));
			   requestParams.Add(new HttpRequestParam("transaction_id", _transactionId));
		   }
		   if(!string.IsNullOrEmpty(_tr))
		   {		      
				// _tr must hold a JSON object; JObject.Parse throws on other text and the
				// exception leaves this method. For {"a":"x","b":2} the entries are tr[a]=x and
				// tr[b]=2.
				JObject trData = JObject.Parse(_tr);
				foreach(var pair in trData)
				{
				   requestParams.Add (new HttpRequestParam(string.Format("tr[{0}]", pair.Key), pair.Value.ToString()));
				}
		   }		
		   else
		   {
		   		// With no tracking data, a single "tr[]" entry with an empty value is still sent.
		   		requestParams.Add (new HttpRequestParam ("tr[]", string.Empty));   
		   }
		   
		   // ad_id is added only when non-empty.
		   if(!string.IsNullOrEmpty(_adId))
		   {
		   		requestParams.Add (new HttpRequestParam("ad_id", _adId));  
		   }
		   
		   return requestParams;
		}
		
		public override string ToString ()
		{
			return string.Format ("Tr: {0}, Referal: {1}, TransactionId: {2}, Udid: {3}, " +
				"Password: {4}, Email: {5}, AdId: {6}",
				_tr, _referral, _transactionId,
				_udid, _password, _email, _adId);
		}
	}
}
