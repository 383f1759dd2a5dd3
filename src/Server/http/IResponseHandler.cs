using System;

namespace Server.http
{
	/// <summary>
	/// Receives the outcome of a request sent by an IHttpClient.
	/// </summary>
	public interface IResponseHandler
	{
		void OnRequestFinished(IHttpResponse response);

		void OnRequestUrlFinished(IHttpResponse response, string url);

		void OnError(Exception e);

		void OnConnectionTimedOut();
	}
}
