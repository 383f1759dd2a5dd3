// Stand-in for BestHTTP (not BestHTTP's code): HTTPRequest and its enums and delegates. The exchange itself
// is done by System.Net.Http (HTTPManager); the callbacks run on the engine's frame loop, as BestHTTP's do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.Cookies;
using UnityEngine;

namespace BestHTTP
{
	/// <summary>
	/// Only four verbs stand in here; BestHTTP's HTTPMethods also has Head, which is why 1 is
	/// skipped, and further verbs such as Patch and Options.
	/// </summary>
	public enum HTTPMethods
	{
		Get = 0,
		Post = 2,
		Put = 3,
		Delete = 4
	}

	/// <summary>
	/// BestHTTP's states also include Initial, Queued, Processing and Aborted, which fill the
	/// skipped values; this stub has no way to abort a request.
	/// </summary>
	public enum HTTPRequestStates
	{
		Finished = 3,
		Error = 4,
		ConnectionTimedOut = 6,
		TimedOut = 7
	}

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

	public sealed class HTTPRequest
	{
		readonly HTTPMethods methodType;
		readonly OnRequestFinishedDelegate callback;
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

		public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback)
		{
		}

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			this.methodType = methodType;
			this.callback = callback;
			Cookies = new List<Cookie>();
			Timeout = TimeSpan.FromSeconds(60);
			ConnectTimeout = TimeSpan.FromSeconds(20);
		}

		public Uri Uri { get; set; }

		// Cookies sent with this request besides those that the shared jar holds for the host.
		public List<Cookie> Cookies { get; set; }

		// The whole exchange, from sending to the last byte of the answer.
		public TimeSpan Timeout { get; set; }

		// Opening the connection.
		public TimeSpan ConnectTimeout { get; set; }

		// Kept as given; System.Net.Http already retries a request on a dropped idle connection.
		public bool DisableRetry { get; set; }

		public OnDownloadProgressDelegate OnProgress;

		/// <summary>
		/// Set only on the frame loop, just before the callback runs, so until then it reads 0,
		/// which names no member here, whereas BestHTTP reports Queued and then Processing while
		/// the request runs.
		/// </summary>
		public HTTPRequestStates State { get; internal set; }

		public Exception Exception { get; internal set; }

		// Sent as an application/x-www-form-urlencoded body, whatever the method.
		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
		}

		public void AddHeader(string name, string value)
		{
			headers.Add(new KeyValuePair<string, string>(name, value));
		}

		// Starts the exchange in the background; the callback comes on the frame loop when it ends.
		public HTTPRequest Send()
		{
			int generation = EngineHost.Generation;
			EngineHost.BeginWork();
			Task.Run(() => Run(generation));
			return this;
		}

		async Task Run(int generation)
		{
			HTTPResponse response = null;
			HTTPRequestStates state;
			Exception error = null;
			using (CancellationTokenSource timeout = new CancellationTokenSource(Timeout))
			{
				try
				{
					response = await Exchange(generation, timeout.Token).ConfigureAwait(false);
					state = HTTPRequestStates.Finished;
				}
				catch (Exception e) when (FindConnectTimeout(e))
				{
					state = HTTPRequestStates.ConnectionTimedOut;
				}
				catch (OperationCanceledException) when (timeout.IsCancellationRequested)
				{
					state = HTTPRequestStates.TimedOut;
				}
				catch (Exception e)
				{
					state = HTTPRequestStates.Error;
					error = e;
				}
			}
			EngineHost.Post(() =>
			{
				if (generation != EngineHost.Generation)
				{
					return;
				}
				State = state;
				Exception = error;
				if (callback != null)
				{
					callback(this, response);
				}
			});
			EngineHost.EndWork(generation);
		}

		static bool FindConnectTimeout(Exception e)
		{
			for (Exception x = e; x != null; x = x.InnerException)
			{
				if (x is HTTPManager.ConnectTimeoutException)
				{
					return true;
				}
			}
			return false;
		}

		async Task<HTTPResponse> Exchange(int generation, CancellationToken token)
		{
			using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(methodType.ToString().ToUpperInvariant()), Uri))
			{
				message.Options.Set(HTTPManager.ConnectTimeoutOption, ConnectTimeout);
				if (fields.Count > 0)
				{
					message.Content = new FormUrlEncodedContent(fields);
				}
				foreach (KeyValuePair<string, string> header in headers)
				{
					if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
					{
						message.Content.Headers.Remove(header.Key);
						message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
				string cookieHeader = HTTPManager.CookieHeader(Uri, Cookies);
				if (cookieHeader.Length > 0)
				{
					message.Headers.TryAddWithoutValidation("Cookie", cookieHeader);
				}

				using (HttpResponseMessage answer = await HTTPManager.Client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
				{
					List<Cookie> received = HTTPManager.StoreCookies(Uri, answer);
					long length = answer.Content.Headers.ContentLength ?? 0;
					MemoryStream body = new MemoryStream();
					using (Stream stream = await answer.Content.ReadAsStreamAsync(token).ConfigureAwait(false))
					{
						byte[] buffer = new byte[16 * 1024];
						int read;
						while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
						{
							body.Write(buffer, 0, read);
							ReportProgress(generation, body.Length, length);
						}
					}
					return new HTTPResponse((int)answer.StatusCode, body.ToArray(), received);
				}
			}
		}

		void ReportProgress(int generation, long downloaded, long length)
		{
			OnDownloadProgressDelegate progress = OnProgress;
			if (progress == null)
			{
				return;
			}
			EngineHost.Post(() =>
			{
				if (generation == EngineHost.Generation)
				{
					progress(this, downloaded, length);
				}
			});
		}
	}
}
