using BestHTTP;

namespace Server.http
{
	/// <summary>
	/// Sends an IHttpRequest and reports the outcome to an IResponseHandler.
	/// </summary>
	public interface IHttpClient
	{
		void SendRequest(IHttpRequest request, IResponseHandler responseHandler, bool ignoreException = false);

		/// <summary>
		/// With sendUrl set, a finished request goes to OnRequestUrlFinished with the final URL.
		/// </summary>
		void SendRequestWithUrl(bool sendUrl, IHttpRequest request, IResponseHandler responseHandler, OnDownloadProgressDelegate progressDelegate = null, bool ignoreException = false);
	}
}
