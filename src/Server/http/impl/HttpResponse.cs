/*
 * Wraps one BestHTTP response together with the name and absolute URI of the request that produced
 * it. It also keeps a flag saying whether it was delivered in place of an error or timeout. Body
 * text and cookies are converted on first use and cached, so repeated calls from the handler do
 * not redo the work.
 */
using System.Collections.Generic;
using UnityEngine;
using Server;

namespace Server.http.impl

{
    public sealed class HttpResponse : IHttpResponse
    {       
        private readonly BestHTTP.HTTPResponse _httpResponse;
        private string _responseBodyAsText;
		private string _requestClassName;
		private string _requestUri;
		private bool _ignoreException;
		
		private List<Cookies> _cookies; 

        /// <summary>
        /// The request's name and URI are copied here because the handler reads them later,
        /// including on error paths.
        /// </summary>
        public HttpResponse(BestHTTP.HTTPResponse httpResponse, IHttpRequest request, bool ignoreException = false)
        {
            _httpResponse = httpResponse;
			_requestClassName = request.ClassName;
			_ignoreException = ignoreException;
			_requestUri = request.RequestUri.AbsoluteUri;
        }

        public int GetStatusCode()
        {
            return _httpResponse.StatusCode;
        }

        public string GetBodyAsText()
        {
			// A null body text is not cached, so the next call reads it again.
			if(_responseBodyAsText == null)
			{
            	_responseBodyAsText = _httpResponse.DataAsText;
			}
			
			return _responseBodyAsText;
        }
		
		public string GetDecodedText()
		{
			return StringUtil.DecodeJson(GetBodyAsText());
		}
		
		public string GetRequestName()
		{
			return _requestClassName;
		}
		
		public string GetRequestUri()
		{
			return _requestUri;
		}

        public byte[] GetBodyAsBinary()
        {
            return _httpResponse.Data;
        }
		public Texture2D GetBodyAsTexture ()
		{
			return _httpResponse.DataAsTexture2D; 
		}
		
		public List<Cookies> GetCookies()
		{
			// Cookies are copied once into this library's own type; a response without cookies
			// gives an empty list, never null.
			if(_cookies != null) return _cookies;
			
			_cookies = new List<Cookies>();
			
			if(_httpResponse.Cookies != null)
			{
				foreach(BestHTTP.Cookies.Cookie c in _httpResponse.Cookies)
				{
					_cookies.Add(new Cookies(c.Name, c.Value));
				}
			}
			
			return _cookies;
		}

		public bool IsIgnoreException ()
		{
			return _ignoreException;
		}

		public object GetOriginalResponseObject ()
		{
			return _httpResponse;
		}
    }
}
