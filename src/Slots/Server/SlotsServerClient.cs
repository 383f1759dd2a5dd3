using System;
using BestHTTP;
using Server.Response;
using Server.http;
using Server.http.impl;

namespace Slots.Server
{
	/// <summary>
	/// Sends API requests and file downloads through HttpClient, turning the outcome into calls on
	/// the caller's delegates by way of BaseResponseHandler. API paths go to DomainConstants.M_URL,
	/// read at each send. The session cookie is kept by BestHTTP's cookie jar.
	/// </summary>
	public sealed class SlotsServerClient
	{
		private static SlotsServerClient _instance;

		private readonly IHttpClient _httpClient = new HttpClient();

		public static SlotsServerClient Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SlotsServerClient();
				}
				return _instance;
			}
		}

		private SlotsServerClient()
		{
		}

		/// <summary>
		/// A socket failure or an unexpected status reaches onError as ErrorData 503 or 500
		/// (BaseResponseHandler.OnError), a timeout as ErrorData 503.
		/// </summary>
		public void SendRequest(BaseRequest request, BaseResponseHandler.OnSuccessRequestDelegate onSuccess,
			BaseResponseHandler.OnErrorRequestDelegate onError, bool ignoreException)
		{
			IHttpRequest httpRequest = new HttpRequest(request, DomainConstants.M_URL);

			_httpClient.SendRequest(httpRequest,
				new BaseResponseHandler(onSuccess, onError, OnFailure, TimedOut(onError)),
				ignoreException);
		}

		/// <summary>
		/// Downloads by absolute URL; the body reaches onSuccess as a response.
		/// </summary>
		public void DownloadFile(DownloadFileRequest request, BaseResponseHandler.OnSuccessRequestDelegate onSuccess,
			BaseResponseHandler.OnErrorRequestDelegate onError, bool ignoreException)
		{
			_httpClient.SendRequest(request,
				new BaseResponseHandler(onSuccess, onError, OnFailure, TimedOut(onError)),
				ignoreException);
		}

		/// <summary>
		/// Downloads by absolute URL; onSuccess also gets the final URL.
		/// </summary>
		public void DownloadFile(DownloadFileRequest request, BaseResponseHandler.OnSuccessRequestUrlDelegate onSuccess,
			BaseResponseHandler.OnErrorRequestDelegate onError)
		{
			_httpClient.SendRequestWithUrl(true, request,
				new BaseResponseHandler(onSuccess, onError, OnFailure, TimedOut(onError)));
		}

		/// <summary>
		/// Downloads by absolute URL with the caller's own failure, timeout and progress delegates.
		/// </summary>
		public void DownloadFile(DownloadFileRequest request, BaseResponseHandler.OnSuccessRequestUrlDelegate onSuccess,
			BaseResponseHandler.OnErrorRequestDelegate onError, BaseResponseHandler.OnErrorDelegate onFailure,
			BaseResponseHandler.OnConnectionTimedOutDelegate onTimeOut, OnDownloadProgressDelegate onProgress)
		{
			_httpClient.SendRequestWithUrl(true, request,
				new BaseResponseHandler(onSuccess, onError, onFailure, onTimeOut, onProgress),
				onProgress);
		}

		/// <summary>
		/// BaseResponseHandler logs the exception and then reports it through onError.
		/// </summary>
		private static void OnFailure(Exception e)
		{
		}

		private static BaseResponseHandler.OnConnectionTimedOutDelegate TimedOut(BaseResponseHandler.OnErrorRequestDelegate onError)
		{
			return () => {
				LogUtil.D("[SlotsServerClient] request timed out");
				if (onError != null)
				{
					onError(new ErrorData(503));
				}
			};
		}
	}
}
