using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Newtonsoft.Json;
using Scripts.Slots.Fun.Server.http.impl;
using Scripts.Slots.Fun.Server.Response;
using Server.http;
using Server.http.impl;
using Server.Response;

namespace Scripts.Slots.Fun.Server
{
	/// <summary>
	/// Sends the requests of the fun (demo) API through HttpClient to DomainConstants.M_URL, read
	/// at each send; the session cookie is BestHTTP's, as for SlotsServerClient. A reply carries
	/// its result under "data" (FunJsonDataResponse) or its error under "error"
	/// (FunJsonErrorResponse): a reply with an error, whatever its status, reaches onError with
	/// the error; any other 200/304 reply reaches onSuccess. Another status, a failed connection
	/// or a timeout reaches onError with that status (503 for the network).
	/// </summary>
	public sealed class FunSlotsServerClient
	{
		public delegate void OnErrorRequestDelegate(FunErrorEntity error);

		private static FunSlotsServerClient _instance;

		private readonly IHttpClient _httpClient = new HttpClient();

		public static FunSlotsServerClient Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new FunSlotsServerClient();
				}
				return _instance;
			}
		}

		private FunSlotsServerClient()
		{
		}

		public void SendRequest(FunBaseRequest request, BaseResponseHandler.OnSuccessRequestDelegate onSuccess, OnErrorRequestDelegate onError)
		{
			_httpClient.SendRequest(new FunHttpRequest(request, DomainConstants.M_URL), new FunResponseHandler(onSuccess, onError));
		}

		/// <summary>
		/// What HttpClient sends for a fun request: its verb, the domain plus its path, its fields.
		/// </summary>
		private sealed class FunHttpRequest : IHttpRequest
		{
			public FunHttpRequest(FunBaseRequest request, string domainUri)
			{
				RequestUri = new Uri(domainUri + request.GetRequestPath());
				RequestParams = request.CreateRequestParams();
				RequestMethod = request.GetRequestMethod();
				ClassName = request.GetType().Name;
			}

			public Uri RequestUri { get; private set; }

			public IList<HttpRequestParam> RequestParams { get; private set; }

			public RequestMethod RequestMethod { get; private set; }

			public IList<Cookies> Cookies { get { return null; } }

			public IDictionary<string, string> Headers { get { return null; } }

			public short? TimeOut { get { return null; } }

			public short? ConnectionTimeOut { get { return null; } }

			public string ClassName { get; private set; }
		}

		private sealed class FunResponseHandler : IResponseHandler
		{
			private readonly BaseResponseHandler.OnSuccessRequestDelegate _onSuccess;
			private readonly OnErrorRequestDelegate _onError;

			public FunResponseHandler(BaseResponseHandler.OnSuccessRequestDelegate onSuccess, OnErrorRequestDelegate onError)
			{
				_onSuccess = onSuccess;
				_onError = onError;
			}

			public void OnRequestFinished(IHttpResponse response)
			{
				LogUtil.D(string.Format("[{0}] ==> {1}: {2}", response.GetRequestName(), response.GetStatusCode(), response.GetBodyAsText()));
				FunErrorEntity error = null;
				try
				{
					FunJsonErrorResponse json = JsonConvert.DeserializeObject<FunJsonErrorResponse>(response.GetBodyAsText());
					error = json != null ? json.Error : null;
				}
				catch (JsonException)
				{
					// Not JSON: the status decides.
				}
				int status = response.GetStatusCode();
				if (error == null && status != 200 && status != 304)
				{
					error = new FunErrorEntity { Code = status, Message = "An unexpected status code recieved." };
				}
				if (error != null)
				{
					Fail(error);
				}
				else if (_onSuccess != null)
				{
					_onSuccess(response);
				}
			}

			public void OnRequestUrlFinished(IHttpResponse response, string url)
			{
				OnRequestFinished(response);
			}

			public void OnError(Exception e)
			{
				LogUtil.E(e);
				Fail(new FunErrorEntity { Code = e is SocketException ? 503 : 500, Message = e != null ? e.Message : "The request failed." });
			}

			public void OnConnectionTimedOut()
			{
				Fail(new FunErrorEntity { Code = 503, Message = "The request timed out." });
			}

			private void Fail(FunErrorEntity error)
			{
				if (_onError != null)
				{
					_onError(error);
				}
			}
		}
	}
}
