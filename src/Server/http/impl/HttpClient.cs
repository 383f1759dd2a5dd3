/*
 * Sends request descriptions through BestHTTP and reports back through an IResponseHandler. Each
 * send copies the description's fields, cookies, headers and timeouts onto a new HTTPRequest,
 * whose completion callback picks a handler method from the final state. With ignoreException set,
 * errors and timeouts are delivered through OnRequestFinished with the response flagged; otherwise
 * they go to OnError or OnConnectionTimedOut. SendRequestWithUrl adds URL reporting and download
 * progress.
 */
using BestHTTP;
using UnityEngine;
using Server;

namespace Server.http.impl
{
	public sealed class HttpClient : IHttpClient
	{
		public HttpClient ()
		{
		}

		public void SendRequest(IHttpRequest request, IResponseHandler responseHandler, bool ignoreException = false)
		{
			HTTPRequest httpRequest = new HTTPRequest(request.RequestUri, FromRequestType(request.RequestMethod),
				(req, resp) => {
				// Only Finished, Error, ConnectionTimedOut and TimedOut are handled; any other
				// final state calls nothing on the handler.
				switch (req.State) {
				case HTTPRequestStates.Finished:
					responseHandler.OnRequestFinished (new HttpResponse (resp, request, false));
					break;	
				case HTTPRequestStates.Error:
					if(ignoreException)
					{
						responseHandler.OnRequestFinished (new HttpResponse (resp, request, true));
					}
					else
					{
						responseHandler.OnError (req.Exception);
					}		
					break;
				case HTTPRequestStates.ConnectionTimedOut:
				case HTTPRequestStates.TimedOut:
					if(ignoreException)
					{				
						responseHandler.OnRequestFinished (new HttpResponse (resp, request, true));
					}
					else
					{
						responseHandler.OnConnectionTimedOut ();
					}
					break;
				}
			});
		 
			// Every parameter is added as a form field in list order, whatever the method.
			if (request.RequestParams != null) {
				foreach (HttpRequestParam p in request.RequestParams) {
					httpRequest.AddField (p.Name, p.Value);
				}
			}

			if (request.Cookies != null) {
				foreach (Cookies cookie in request.Cookies) {
					httpRequest.Cookies.Add (new BestHTTP.Cookies.Cookie(cookie.Name, cookie.Value));
				}
			}

			if (request.Headers != null) {
				foreach (var pairs in request.Headers) {
					httpRequest.AddHeader (pairs.Key, pairs.Value);
				}
			}
					
			// Timeouts are whole seconds held in a short, so 30 becomes a 30-second TimeSpan; null
			// leaves BestHTTP's own setting in place.
			if (request.TimeOut.HasValue) {
				httpRequest.Timeout = System.TimeSpan.FromSeconds (request.TimeOut.Value);
			}
			
			if (request.ConnectionTimeOut.HasValue) {
				httpRequest.ConnectTimeout = System.TimeSpan.FromSeconds (request.ConnectionTimeOut.Value);
			}
		
			// Each send sets the static HTTPManager idle limit to 10 seconds, which applies
			// process-wide rather than to this request alone.
			HTTPManager.MaxConnectionIdleTime = System.TimeSpan.FromSeconds(10);
			httpRequest.DisableRetry = false;
			httpRequest.Send();
		}
	
		/// <summary>
		/// Differs from SendRequest in two ways: when sendUrl is true, success goes to
		/// OnRequestUrlFinished with the request's absolute URI, and an optional progress callback
		/// is attached.
		/// </summary>
		public void SendRequestWithUrl(bool sendUrl, IHttpRequest request, IResponseHandler responseHandler, OnDownloadProgressDelegate progressDelegate = null, bool ignoreException = false)
		{
			HTTPRequest httpRequest = new HTTPRequest(request.RequestUri, FromRequestType(request.RequestMethod),
				(req, resp) => {
				switch (req.State) {
				case HTTPRequestStates.Finished:
					if(sendUrl)
					{
						responseHandler.OnRequestUrlFinished(new HttpResponse (resp, request, false), req.Uri.AbsoluteUri);
					}
					else
					{						
						responseHandler.OnRequestFinished (new HttpResponse (resp, request, false));
					}
					
					break;	
				case HTTPRequestStates.Error:
					if(ignoreException)
					{
						responseHandler.OnRequestFinished (new HttpResponse (resp, request, true));
					}
					else
					{
						responseHandler.OnError(req.Exception);
					}
					
					break;
				case HTTPRequestStates.ConnectionTimedOut:
				case HTTPRequestStates.TimedOut:
					if(ignoreException)
					{				
						responseHandler.OnRequestFinished (new HttpResponse (resp, request, true));
					}
					else
					{
						responseHandler.OnConnectionTimedOut ();
					}
					
					break;
				}
			});
		 
			if (request.RequestParams != null) {
				foreach (HttpRequestParam p in request.RequestParams) {
					httpRequest.AddField (p.Name, p.Value);
				}
			}

			if (request.Cookies != null) {
				foreach (Cookies cookie in request.Cookies) {
					httpRequest.Cookies.Add (new BestHTTP.Cookies.Cookie(cookie.Name, cookie.Value));
				}
			}

			if (request.Headers != null) {
				foreach (var pairs in request.Headers) {
					httpRequest.AddHeader (pairs.Key, pairs.Value);
				}
			}
					
			if (request.TimeOut.HasValue) {
				httpRequest.Timeout = System.TimeSpan.FromSeconds (request.TimeOut.Value);
			}
			
			if (request.ConnectionTimeOut.HasValue) {
				httpRequest.ConnectTimeout = System.TimeSpan.FromSeconds (request.ConnectionTimeOut.Value);
			}
			
			if(progressDelegate != null) {
				httpRequest.OnProgress = progressDelegate;
			}
		
			HTTPManager.MaxConnectionIdleTime = System.TimeSpan.FromSeconds(10);
			httpRequest.DisableRetry = false;
			httpRequest.Send();
		}


		/// <summary>
		/// Maps the four known methods; any other value throws while the HTTPRequest arguments are
		/// being built, so nothing is sent.
		/// </summary>
		static private HTTPMethods FromRequestType(RequestMethod requestMethod) {
			switch (requestMethod) {
			case RequestMethod.Get:
				return HTTPMethods.Get;
			case RequestMethod.Post:
				return HTTPMethods.Post;
			case RequestMethod.Put:
				return HTTPMethods.Put;
			case RequestMethod.Delete:
				return HTTPMethods.Delete;
			default:
				throw new System.Exception("This request type is not supported.");
			}
		}
	}
}
