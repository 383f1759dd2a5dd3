// Stand-in for BestHTTP (not BestHTTP's code): HTTPManager, the shared connection settings, one shared
// System.Net.Http client and the shared cookie jar (cookies a server sets are sent back to it).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Cookie = BestHTTP.Cookies.Cookie;

namespace BestHTTP
{
	public static class HTTPManager
	{
		static readonly object sync = new object();
		static CookieContainer jar = new CookieContainer();
		static HttpClient client;

		// Kept as set; the shared client closes idle connections after its own 20 seconds.
		public static TimeSpan MaxConnectionIdleTime { get; set; } = TimeSpan.FromSeconds(20);

		internal sealed class ConnectTimeoutException : TimeoutException
		{
			public ConnectTimeoutException() : base("Connection timed out")
			{
			}
		}

		internal static readonly HttpRequestOptionsKey<TimeSpan> ConnectTimeoutOption = new HttpRequestOptionsKey<TimeSpan>("BestHTTP.ConnectTimeout");

		// Redirects followed, compressed answers unpacked, no proxy, cookies handled here.
		internal static HttpClient Client
		{
			get
			{
				lock (sync)
				{
					if (client == null)
					{
						SocketsHttpHandler handler = new SocketsHttpHandler();
						handler.UseCookies = false;
						handler.UseProxy = false;
						handler.AllowAutoRedirect = true;
						handler.AutomaticDecompression = DecompressionMethods.All;
						handler.PooledConnectionIdleTimeout = TimeSpan.FromSeconds(20);
						handler.ConnectCallback = Connect;
						client = new HttpClient(handler);
						client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
					}
					return client;
				}
			}
		}

		// Opens the connection within the request's ConnectTimeout.
		static async ValueTask<System.IO.Stream> Connect(SocketsHttpConnectionContext context, CancellationToken token)
		{
			TimeSpan limit;
			if (!context.InitialRequestMessage.Options.TryGetValue(ConnectTimeoutOption, out limit))
			{
				limit = TimeSpan.Zero;
			}
			Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
			socket.NoDelay = true;
			using (CancellationTokenSource connect = CancellationTokenSource.CreateLinkedTokenSource(token))
			{
				if (limit > TimeSpan.Zero)
				{
					connect.CancelAfter(limit);
				}
				try
				{
					await socket.ConnectAsync(context.DnsEndPoint, connect.Token).ConfigureAwait(false);
				}
				catch (OperationCanceledException) when (!token.IsCancellationRequested)
				{
					socket.Dispose();
					throw new ConnectTimeoutException();
				}
				catch
				{
					socket.Dispose();
					throw;
				}
			}
			return new NetworkStream(socket, true);
		}

		// A fresh start of the app (EngineHost.Reset) begins with an empty jar.
		internal static void ClearCookies()
		{
			lock (sync)
			{
				jar = new CookieContainer();
			}
		}

		// The Cookie header: the jar's cookies for the address, then the request's own (which win).
		internal static string CookieHeader(Uri uri, List<Cookie> extra)
		{
			Dictionary<string, string> pairs = new Dictionary<string, string>();
			List<string> order = new List<string>();
			lock (sync)
			{
				foreach (System.Net.Cookie c in jar.GetCookies(uri))
				{
					if (!pairs.ContainsKey(c.Name))
					{
						order.Add(c.Name);
					}
					pairs[c.Name] = c.Value;
				}
			}
			if (extra != null)
			{
				foreach (Cookie c in extra)
				{
					if (!pairs.ContainsKey(c.Name))
					{
						order.Add(c.Name);
					}
					pairs[c.Name] = c.Value;
				}
			}
			List<string> parts = new List<string>();
			foreach (string name in order)
			{
				parts.Add(name + "=" + pairs[name]);
			}
			return string.Join("; ", parts);
		}

		// Keeps what the answer set in the jar and returns those cookies.
		internal static List<Cookie> StoreCookies(Uri uri, HttpResponseMessage answer)
		{
			List<Cookie> received = new List<Cookie>();
			IEnumerable<string> values;
			if (!answer.Headers.TryGetValues("Set-Cookie", out values))
			{
				return received;
			}
			Uri from = answer.RequestMessage != null && answer.RequestMessage.RequestUri != null ? answer.RequestMessage.RequestUri : uri;
			foreach (string header in values)
			{
				string pair = header.Split(';')[0];
				int eq = pair.IndexOf('=');
				if (eq <= 0)
				{
					continue;
				}
				received.Add(new Cookie(pair.Substring(0, eq).Trim(), pair.Substring(eq + 1).Trim()));
				lock (sync)
				{
					try
					{
						jar.SetCookies(from, header);
					}
					catch (CookieException)
					{
					}
				}
			}
			return received;
		}
	}
}
