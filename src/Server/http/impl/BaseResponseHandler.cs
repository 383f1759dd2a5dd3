/*
 * Turns finished HTTP replies into calls on caller-supplied callbacks. OnRequestFinished sorts
 * replies by status code: error codes hand parsed or default ErrorData to the error callback.
 * Bodies with 200 and 304 are parsed as JSON and routed to success or error by their error part,
 * and other codes go through OnError. OnRequestUrlFinished is a lighter, status-only path that
 * passes the URL on, while transport failures arrive through OnError and timeouts through
 * OnConnectionTimedOut.
 */
using System;
using System.Net.Sockets;
using Newtonsoft.Json;
using Server;
using Server.Response;

namespace Server.http.impl
{
	public class BaseResponseHandler : IResponseHandler
	{
		/// <summary>
		/// Each constructor sets only one of the two success callbacks; the other stays null, and
		/// the matching method skips it.
		/// </summary>
		readonly private OnSuccessRequestDelegate _onSuccessRequestDelegate;
		readonly private OnSuccessRequestUrlDelegate _onSuccessRequestUrlDelegate;
		readonly private OnErrorRequestDelegate _onErrorRequestDelegate;
		readonly private OnErrorDelegate _onErrorDelegate;
		readonly private OnConnectionTimedOutDelegate _onConnectionTimedOutDelegate;	
		readonly private BestHTTP.OnDownloadProgressDelegate _onDownloadProgressDelegate;

		
		public delegate void OnSuccessRequestDelegate(IHttpResponse response);

		public delegate void OnSuccessRequestUrlDelegate(IHttpResponse response, string url);

		public delegate void OnErrorRequestDelegate(ErrorData errorData);

		public delegate void OnErrorDelegate(Exception e);

		public delegate void OnConnectionTimedOutDelegate();	
		

		/// <summary>
		/// For callers of OnRequestFinished; the URL success callback stays null.
		/// </summary>
		public BaseResponseHandler(OnSuccessRequestDelegate onSuccessRequestDelegate,
				OnErrorRequestDelegate onErrorRequestDelegate,
				OnErrorDelegate onErrorDelegate,
				OnConnectionTimedOutDelegate onConnectionTimedOutDelegate)
		{		
			_onSuccessRequestDelegate = onSuccessRequestDelegate;
			_onErrorRequestDelegate = onErrorRequestDelegate;
			_onErrorDelegate = onErrorDelegate;
			_onConnectionTimedOutDelegate = onConnectionTimedOutDelegate;	
		}
		
		public BaseResponseHandler(OnSuccessRequestUrlDelegate onSuccessRequestDelegate,
				OnErrorRequestDelegate onErrorRequestDelegate,
				OnErrorDelegate onErrorDelegate,
				OnConnectionTimedOutDelegate onConnectionTimedOutDelegate)
		{		
			_onSuccessRequestUrlDelegate = onSuccessRequestDelegate;
			_onErrorRequestDelegate = onErrorRequestDelegate;
			_onErrorDelegate = onErrorDelegate;
			_onConnectionTimedOutDelegate = onConnectionTimedOutDelegate;	
		}
		
		/// <summary>
		/// Same as the URL form, and also stores a download progress callback.
		/// </summary>
		public BaseResponseHandler(OnSuccessRequestUrlDelegate onSuccessRequestDelegate,
				OnErrorRequestDelegate onErrorRequestDelegate,
				OnErrorDelegate onErrorDelegate,
				OnConnectionTimedOutDelegate onConnectionTimedOutDelegate, BestHTTP.OnDownloadProgressDelegate onDownloadProgressDelegate)
		{		
			_onSuccessRequestUrlDelegate = onSuccessRequestDelegate;
			_onErrorRequestDelegate = onErrorRequestDelegate;
			_onErrorDelegate = onErrorDelegate;
			_onConnectionTimedOutDelegate = onConnectionTimedOutDelegate;
			_onDownloadProgressDelegate = onDownloadProgressDelegate;
			LogUtil.D("[BaseResponseHandler] DownloadProgressDelegate => " + _onDownloadProgressDelegate);
		}	
		
		public void OnRequestUrlFinished (IHttpResponse response, string url)
		{
			// 404 and 500 both report ErrorData(500) without reading the body, and 200 and 304
			// pass the response and URL on. Anything else, such as 302, becomes an exception sent
			// to OnError.
			switch(response.GetStatusCode()) {
			   case 404:
			   case 500:				
					LogUtil.E(this, string.Format("Download slot error: {0}", url));
					_onErrorRequestDelegate(new ErrorData(500));
				break;
				   
				case 200:
				case 304:		
					if(_onSuccessRequestUrlDelegate != null) {
						_onSuccessRequestUrlDelegate(response, url);
					}
					break;	
				default:
		            OnError(new Exception(string.Format("An unexpected status code '{0}' recieved.", response.GetStatusCode())));
		            break;
			}		
		}
		
		public void OnRequestFinished (IHttpResponse response)
		{
			try
			{
				LogUtil.D(string.Format("==> {0}", response.GetStatusCode()));
				
				// Bodies of file downloads are not logged; the name compared is the request's
				// ClassName carried by the response.
				if(response.GetRequestName() != "DownloadFileRequest")
				{
					LogUtil.D(string.Format("[{0}] Message: [{1}]", response.GetRequestName(), response.GetDecodedText()));
				}		
							
				switch(response.GetStatusCode()) {
					case 403:	
					case 404:
					case 500:
					if(_onErrorRequestDelegate != null) {
						
						try
						{
							// If the body is not JSON or has no error part, the exception is
							// caught and an empty ErrorData goes out instead, so the error
							// callback fires once either way.
							BaseJsonResponse jsonError = JsonConvert.DeserializeObject<BaseJsonResponse>(response.GetBodyAsText());
							// The top-level state is copied into the error before it is handed on.
							jsonError.Error.State = jsonError.State;
							_onErrorRequestDelegate(jsonError.Error);
						}
						catch
						{
							_onErrorRequestDelegate(new ErrorData());
						}
					}			
	                break;
				case 200:
				case 304:		
				BaseJsonResponse json = null;
				try	
				{
					
					json = JsonConvert.DeserializeObject<BaseJsonResponse> (response.GetBodyAsText());
										
					// A reply counts as failed when its parsed JSON holds an error part, even with
					// status 200.
					if(json.Error != null)
					{

						json.Error.State = json.State;
						
						// On a rejected login the server may echo the e-mail (its data part may be
						// missing). It is kept in the session only when non-empty.
						if(json.Error.ContainCode(new[] { "user__login_invalid_login" }))
						{
							JsonDataResponse<AuthData> jsonAuth = JsonConvert.DeserializeObject<JsonDataResponse<AuthData>> (response.GetBodyAsText(), ServerHelper.jsonSettings);
							if(jsonAuth.Data != null && !string.IsNullOrEmpty(jsonAuth.Data.Email))
							{
								SessionData.Instance.TempUserEmail = jsonAuth.Data.Email;
							}
						}
						
						if(_onErrorRequestDelegate != null)
						{
							_onErrorRequestDelegate(json.Error);
						}
					}
					else
					{
						if(_onSuccessRequestDelegate != null) {
							_onSuccessRequestDelegate(response);
						}
						
					}
				}
				catch(Exception e)
				{	
					// A body that is not JSON still counts as success. The parse failure is logged
					// except for property, CSV and text files and the bonus info URL. A callback that
					// threw after a parsed reply is not called again.
					if(!response.GetRequestUri().Contains(".properties") && !response.GetRequestUri().Contains(".csv") 
						&& !response.GetRequestUri().Contains(".txt") && !response.GetRequestUri().Contains("bonus/bonus_all_info.json"))
					{
						LogUtil.D(string.Format("[{0}] Error deserialize response from [{1}]\n {2}", response.GetRequestName(), response.GetRequestUri(), e.StackTrace));
					}			
						
					// json is null here only when deserializing failed, so raw bodies such as text
					// files reach the success callback.
					if(json == null && _onSuccessRequestDelegate != null) {
						_onSuccessRequestDelegate(response);
					}
				}
				break;	
				default:
		            OnError(new Exception(string.Format("An unexpected status code '{0}' recieved.", response.GetStatusCode())));
		            break;
			   }
			}
			catch
			{
				// Any exception that escapes the handling above ends in the error callback: null for
				// requests sent with ignoreException, ErrorData(500) for the rest.
				if(_onErrorRequestDelegate != null)
				{
					_onErrorRequestDelegate(response.IsIgnoreException() ? null : new ErrorData(500));
				}
			}
		}
		
		/// <summary>
		/// The general error callback runs first, and then the error is logged. When an
		/// error-request callback exists, a SocketException maps to ErrorData(503) and any other
		/// exception to ErrorData(500).
		/// </summary>
		public void OnError (Exception e)
		{
			_onErrorDelegate(e);
			LogUtil.E(e);
			
			if(_onErrorRequestDelegate != null) {
				if(e is SocketException) {
					_onErrorRequestDelegate(new ErrorData(503));
				} else {
					_onErrorRequestDelegate(new ErrorData(500));			
				}
			}						
		}
		
		/// <summary>
		/// Forwards timeouts with no ErrorData; HttpClient sends them here unless ignoreException
		/// is set.
		/// </summary>
		public void OnConnectionTimedOut ()
		{
			_onConnectionTimedOutDelegate();
		}
		
	}
}
