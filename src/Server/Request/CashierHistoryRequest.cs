/*
 * Builds a GET request for cashier history from the page, page size, system name and currency
 * given through write-only setters. The query string is appended to the path from a parameter list
 * that is created on first use and then reused. GetRequestPath and GetRequestParams therefore see
 * one list, and later setter calls do not change it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Server.http.impl;
using Server.http;

namespace Server.Request
{
	public sealed class CashierHistoryRequest : BaseRequest
	{
		private int _page;
		private int _pageSize;
		private string _opSysName;
		private string _currency;
		
		/// <summary>
		/// Null until the first CreateRequestParams call; after that it holds the values captured
		/// at that moment.
		/// </summary>
		private List<HttpRequestParam> _httpParams;
		
		public CashierHistoryRequest ()
		{
		}
	
		public string OpSysName {
			set {
				_opSysName = value;
			}
		}
		
		public int PageSize {
			set {
				_pageSize = value;
			}
		}
		
		public int Page {
			set {
				_page = value;
			}
		}
		
		public string Currency {
			set {
				_currency = value;
			}
		}
				
		public override RequestMethod GetRequestMethod()
		{		
			return RequestMethod.Get;
		}

		public override string GetRequestPath()
		{		
	       // For example, page 2 and size 10 give
	       // "/cashier/history.json?page=2&perpage=10&sysname=x&currency=y". Values are not
	       // URL-escaped.
	       return string.Format("/cashier/history.json{0}", GetMethodParams(CreateRequestParams()));
		}
		
		
		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
		   // Ints become decimal text, so page 2 gives "page=2", and a null currency gives
		   // "currency=".
		   if(_httpParams == null)
		   {
			   _httpParams = new List<HttpRequestParam> {
			          new HttpRequestParam ("page", _page),
			          new HttpRequestParam ("perpage", _pageSize),
					  new HttpRequestParam ("sysname", _opSysName),
					  new HttpRequestParam ("currency", _currency)	          
			          };
		   }
			
		   return _httpParams;
		}
		
		
		/// <summary>
		/// For four entries this appends "?" once and "&amp;" only between entries, never after the
		/// last. Null or empty input returns "".
		/// </summary>
		private string GetMethodParams(List<HttpRequestParam> requestParams)
		{
			var strParams = new System.Text.StringBuilder();
            if(requestParams != null)
			{
				int countParams = requestParams.Count;
				if(countParams > 0)
				{
					strParams.Append("?");
				}
				for (int k = 0; k < countParams; k++)
				{
					strParams.Append(requestParams[k].ToString());
					if (k != countParams - 1) {
						strParams.Append("&");
					}
				}
			}
			return strParams.ToString();
		}
		
		public override string ToString ()
		{
			return string.Format ("Page: {0}, PageSize: {1}, OpSysName: {2}, Currency: {3}", _page, _pageSize, _opSysName, _currency);
		}	
	}
}
