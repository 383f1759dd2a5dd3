// Stand-in for the game's server (not the real server): HTTP on 127.0.0.1, the JSON envelope, the
// session cookie and the route table. Routes live in the other StandInServer.*.cs files.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;

namespace GameServer
{
    /// <summary>
    /// What a route gets: method, path, the params (query string and urlencoded body merged, the
    /// body's value winning) and the user of the session cookie (null without a session).
    /// </summary>
    public class ServerRequest
    {
        public string Method;
        public string Path;
        public Dictionary<string, string> Params = new Dictionary<string, string>();
        public ServerUser User;
        public Match Match;

        /// <summary>
        /// The param's value, or "" when it was not sent.
        /// </summary>
        public string Get(string name)
        {
            string value;
            return Params.TryGetValue(name, out value) && value != null ? value : string.Empty;
        }

        /// <summary>
        /// The param as a whole number, or 0 when it was not sent or is not one.
        /// </summary>
        public int GetInt(string name)
        {
            int value;
            return int.TryParse(Get(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// The param as a number ("0.05"), or 0 when it was not sent or is not one.
        /// </summary>
        public double GetDouble(string name)
        {
            double value;
            return double.TryParse(Get(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }

    /// <summary>
    /// What a route answers: status, content type, body and a session to start (Set-Cookie).
    /// </summary>
    public class ServerReply
    {
        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public byte[] Body = new byte[0];
        public string NewSession;
    }

    public partial class StandInServer : IDisposable
    {
        public const string SessionCookie = "session";

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        private readonly object sync = new object();
        private readonly Dictionary<string, Func<ServerRequest, ServerReply>> routes =
            new Dictionary<string, Func<ServerRequest, ServerReply>>();
        private readonly List<KeyValuePair<Regex, Func<ServerRequest, ServerReply>>> fileRoutes =
            new List<KeyValuePair<Regex, Func<ServerRequest, ServerReply>>>();
        private HttpListener listener;
        private Thread loop;

        public StandInServer()
        {
            AddAccountRoutes();
            AddFileRoutes();
            AddHallRoutes();
            AddSupportRoutes();
            AddCashierRoutes();
            AddSlotRoutes();
            AddBonusRoutes();
            AddRiskRoutes();
        }

        /// <summary>
        /// "http://127.0.0.1:PORT" once started; the API base (M_URL) and the file base (F_URL).
        /// </summary>
        public string Url { get; private set; }

        // ---- State (tests may read and change it between requests) ----

        public readonly List<ServerUser> Users = new List<ServerUser>();

        /// <summary>
        /// Session token (the cookie's value) -> user.
        /// </summary>
        public readonly Dictionary<string, ServerUser> Sessions = new Dictionary<string, ServerUser>();

        /// <summary>
        /// Every request answered, as "METHOD /path" (newest last).
        /// </summary>
        public readonly List<string> Log = new List<string>();

        /// <summary>
        /// Starts listening on 127.0.0.1:port; port 0 picks a free one.
        /// </summary>
        public void Start(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                int chosen = port != 0 ? port : FreePort();
                var candidate = new HttpListener();
                candidate.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", chosen));
                try
                {
                    candidate.Start();
                }
                catch (HttpListenerException)
                {
                    candidate.Close();
                    if (port != 0 || attempt >= 5)
                    {
                        throw;
                    }
                    continue;
                }
                listener = candidate;
                Url = "http://127.0.0.1:" + chosen;
                break;
            }
            loop = new Thread(Listen) { IsBackground = true, Name = "GameServer" };
            loop.Start();
        }

        public void Stop()
        {
            HttpListener current = listener;
            listener = null;
            if (current != null)
            {
                current.Close();
            }
            if (loop != null)
            {
                loop.Join(2000);
                loop = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Listen()
        {
            HttpListener current = listener;
            while (current != null && current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Task.Run(() => Serve(context));
            }
        }

        // ---- Route table ----

        /// <summary>
        /// An API route, exact method and path. With needsSession the route answers
        /// user__not_authorized unless the request carries a live session cookie.
        /// </summary>
        private void Route(string method, string path, Func<ServerRequest, ServerReply> handler, bool needsSession = false)
        {
            routes[method + " " + path] = needsSession ? request => request.User != null ? handler(request) : NotAuthorized() : handler;
        }

        /// <summary>
        /// A GET route whose path matches the pattern (whole path); the match is in request.Match.
        /// </summary>
        private void FileRoute(string pattern, Func<ServerRequest, ServerReply> handler)
        {
            fileRoutes.Add(new KeyValuePair<Regex, Func<ServerRequest, ServerReply>>(new Regex("^" + pattern + "$"), handler));
        }

        private void Serve(HttpListenerContext context)
        {
            ServerReply reply;
            try
            {
                ServerRequest request = ReadRequest(context.Request);
                lock (sync)
                {
                    Log.Add(request.Method + " " + request.Path);
                    request.User = SessionUser(context.Request);
                    reply = Dispatch(request);
                    if (reply.NewSession != null)
                    {
                        context.Response.AppendHeader("Set-Cookie", SessionCookie + "=" + reply.NewSession + "; Path=/");
                    }
                }
            }
            catch (Exception e)
            {
                reply = Error("server__error", e.Message, null, 500);
                reply.Status = 500;
            }
            try
            {
                context.Response.StatusCode = reply.Status;
                context.Response.ContentType = reply.ContentType;
                context.Response.ContentLength64 = reply.Body.Length;
                context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        private ServerReply Dispatch(ServerRequest request)
        {
            Func<ServerRequest, ServerReply> handler;
            if (routes.TryGetValue(request.Method + " " + request.Path, out handler))
            {
                return handler(request);
            }
            if (request.Method == "GET")
            {
                foreach (KeyValuePair<Regex, Func<ServerRequest, ServerReply>> route in fileRoutes)
                {
                    Match match = route.Key.Match(request.Path);
                    if (match.Success)
                    {
                        request.Match = match;
                        return route.Value(request);
                    }
                }
            }
            ServerReply notFound = Error("not_found", "No such route: " + request.Method + " " + request.Path, null, 404);
            notFound.Status = 404;
            return notFound;
        }

        private static ServerRequest ReadRequest(HttpListenerRequest http)
        {
            var request = new ServerRequest
            {
                Method = http.HttpMethod.ToUpperInvariant(),
                Path = Uri.UnescapeDataString(http.Url.AbsolutePath)
            };
            AddParams(request, http.Url.Query.TrimStart('?'));
            string contentType = http.ContentType ?? string.Empty;
            if (http.HasEntityBody && (contentType.Length == 0 || contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase)))
            {
                using (var reader = new StreamReader(http.InputStream, Encoding.UTF8))
                {
                    AddParams(request, reader.ReadToEnd());
                }
            }
            return request;
        }

        private static void AddParams(ServerRequest request, string encoded)
        {
            if (string.IsNullOrEmpty(encoded))
            {
                return;
            }
            NameValueCollection values = HttpUtility.ParseQueryString(encoded, Encoding.UTF8);
            foreach (string key in values.AllKeys)
            {
                if (key != null)
                {
                    request.Params[key] = values[key];
                }
            }
        }

        // ---- Session ----

        private ServerUser SessionUser(HttpListenerRequest http)
        {
            Cookie cookie = http.Cookies[SessionCookie];
            ServerUser user;
            return cookie != null && Sessions.TryGetValue(cookie.Value, out user) ? user : null;
        }

        /// <summary>
        /// Opens a session for the user; the reply sets its cookie.
        /// </summary>
        private ServerReply WithSession(ServerReply reply, ServerUser user)
        {
            string token = Guid.NewGuid().ToString("N");
            Sessions[token] = user;
            reply.NewSession = token;
            return reply;
        }

        // ---- Replies ----

        /// <summary>
        /// {"data": data, "ttl": 0, "state": 200}
        /// </summary>
        private static ServerReply Data(object data)
        {
            return Json(new { data = data, ttl = 0, state = 200 });
        }

        /// <summary>
        /// {"error": {"common": {"sysname", "message"}}, "ttl": 0, "state": state}, plus "data" when
        /// given; HTTP 200.
        /// </summary>
        private static ServerReply Error(string sysname, string message, object data = null, int state = 400)
        {
            var error = new { common = new { sysname = sysname, message = message } };
            return Json(new { error = error, data = data, ttl = 0, state = state });
        }

        private static ServerReply NotAuthorized()
        {
            return Error("user__not_authorized", "Войдите в аккаунт", null, 401);
        }

        private static ServerReply Json(object value)
        {
            return new ServerReply { Body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, JsonSettings)) };
        }

        private static ServerReply Text(string text, string contentType = "text/plain; charset=utf-8", int status = 200)
        {
            return new ServerReply { Status = status, ContentType = contentType, Body = Encoding.UTF8.GetBytes(text) };
        }
    }
}
