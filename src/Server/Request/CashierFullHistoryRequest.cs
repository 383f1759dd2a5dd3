/*
 * Builds a GET request for the full cashier history, with a query string made from the page, page
 * size, system name and currency set through write-only properties. The parameter list is built on
 * first use and then cached. GetRequestPath and the inherited GetRequestParams therefore share one
 * list, and values set after that first call are not seen.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Server.http.impl;
using Server.http;

namespace Server.Request
{
	public class CashierFullHistoryRequest : BaseRequest
	{
		private int _page;
		private int _pageSize;
		private string _opSysName;
		private string _currency;
		
		/// <summary>
		/// Cached list that stays null until CreateRequestParams first runs; it is never rebuilt.
		/// </summary>
		private List<HttpRequestParam> _httpParams;
		
		public CashierFullHistoryRequest ()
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
	
	       // For example, page 1 and size 20 give
	       // "/cashier/fullhistory.json?page=1&perpage=20&sysname=x&currency=y". Values are not
	       // URL-escaped.
	       return string.Format("/cashier/fullhistory.json{0}", GetMethodParams(CreateRequestParams()));
		}
		
		
		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
		   // A null string property still yields an entry, and HttpRequestParam formats it as
		   // "sysname=" with nothing after the sign.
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
		/// Joins entries as "?a=1&amp;b=2". A null or empty list gives an empty string, so the path
		/// then has no "?".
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
