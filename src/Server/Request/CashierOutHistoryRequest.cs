/*
 * Describes a GET to a fixed cashout history path with page, page size and currency. Unlike the
 * other cashier requests, the path has no query string. The values travel only in the list from
 * CreateRequestParams, which is built fresh on each call, so the latest setter values are used.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Server.http.impl;
using Server.http;

namespace Server.Request
{
	public sealed class CashierOutHistoryRequest : BaseRequest
	{
		private int _page;
		private int _pageSize;
		private string _currency;
		
		public CashierOutHistoryRequest ()
		{
		}

		public int Page {
			set {
				_page = value;
			}
		}
		
		public int PageSize {
			set {
				_pageSize = value;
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
	       return string.Format("/cashier/cashout.json");
		}
		
		protected override string GetRequiredFields()
		{
			return null;
		}

		/// <summary>
		/// Entry order is page, perpage, currency; a currency that was never set goes in with a
		/// null value.
		/// </summary>
		protected override List<HttpRequestParam> CreateRequestParams()
		{
		   List<HttpRequestParam> requestParams = new List<HttpRequestParam> {
		          new HttpRequestParam ("page", _page),
		          new HttpRequestParam ("perpage", _pageSize),
				  new HttpRequestParam ("currency", _currency)	          
		          };
			
		   return requestParams;
		}
		
		public override string ToString ()
		{
			return string.Format ("Page: {0}, PageSize: {1}, Currency: {2}", _page, _pageSize, _currency);
		}	
	}
}
