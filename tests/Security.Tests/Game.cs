using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>
    /// What a new start of the app has: an engine with no objects, a fresh session and the given
    /// data folder (a new one unless a test keeps the device's data).
    /// </summary>
    public static class Game
    {
        /// <summary>A URL where nothing answers.</summary>
        public const string Nowhere = "http://127.0.0.1:9";

        public static SessionData Session
        {
            get { return SessionData.Instance; }
        }

        public static string NewDataFolder()
        {
            var path = Path.Combine(Path.GetTempPath(), "security-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static void Start(string dataPath = null, bool network = true)
        {
            EngineHost.DataPath = dataPath ?? NewDataFolder();
            EngineHost.Reset();
            EngineHost.InternetReachability = network ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            // The session is a process-wide singleton that other classes hold on to: a new process
            // would start with a new one, so its fields are set back to a new instance's.
            var fresh = Activator.CreateInstance(typeof(SessionData), true);
            foreach (var field in typeof(SessionData).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                field.SetValue(SessionData.Instance, field.GetValue(fresh));
            }
            DomainConstants.M_URL = string.Empty;
            DomainConstants.F_URL = string.Empty;
            UseDomain(Nowhere);
            Constants.Reload();
        }

        /// <summary>
        /// Points the client at the server stand-in through its settings (the mode file's URL and
        /// the domain tables), as a device whose domains are the server's.
        /// </summary>
        public static void UseServer(GameServer.StandInServer server)
        {
            UseDomain(server.Url);
        }

        private static void UseDomain(string url)
        {
            Constants.TIME_URL = new Uri(url + "/slt/application.dat");
            DomainConstants.ApiDomains = new Dictionary<string, bool> { { url, true } };
            DomainConstants.FtpDomains = new Dictionary<string, bool> { { url, true } };
        }

        /// <summary>
        /// The splash scene (with new plug-ins) runs until it has loaded the next scene; gives its name.
        /// </summary>
        public static string Splash()
        {
            PluginHost.Reset();
            SplashScene.Build();
            Assert.True(SplashScene.RunUntilSceneLoaded());
            return SceneManager.GetActiveScene().name;
        }

        /// <summary>
        /// A new start in real mode against the server: the splash runs until the hall is active,
        /// logged in (registering on a new data folder).
        /// </summary>
        public static void StartOnline(GameServer.StandInServer server, string dataPath = null)
        {
            server.TimeFileHoldsKey = true;
            Start(dataPath);
            UseServer(server);
            Assert.Equal("Gamehall", Splash());
        }

        /// <summary>
        /// The server forgets every session; the action it gives back restores them.
        /// </summary>
        public static Action DropSessions(GameServer.StandInServer server)
        {
            lock (server.Sync)
            {
                var sessions = new Dictionary<string, GameServer.ServerUser>(server.Sessions);
                server.Sessions.Clear();
                return () =>
                {
                    lock (server.Sync)
                    {
                        foreach (KeyValuePair<string, GameServer.ServerUser> session in sessions)
                        {
                            server.Sessions[session.Key] = session.Value;
                        }
                    }
                };
            }
        }

        /// <summary>
        /// How many times the server was sent the request ("GET /path").
        /// </summary>
        public static int Requests(GameServer.StandInServer server, string request)
        {
            lock (server.Sync)
            {
                return server.Log.Count(line => line == request);
            }
        }
    }

    /// <summary>
    /// What scenes and prefabs are made of: child objects, with a component or not.
    /// </summary>
    public static class Build
    {
        public static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var child = new GameObject(name);
            child.transform.parent = parent.transform;
            child.SetActive(active);
            return child;
        }

        public static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }
    }

    /// <summary>
    /// The game's log (Debug.Log*, and the toasts that PhoneUtils writes to it) while it is open.
    /// </summary>
    public sealed class GameLog : IDisposable
    {
        private readonly StringWriter log = new StringWriter();
        private readonly TextWriter console = Console.Out;
        private readonly bool logging = EngineHost.LogToConsole;

        public GameLog()
        {
            Console.SetOut(log);
            EngineHost.LogToConsole = true;
        }

        public string Text
        {
            get { return log.ToString(); }
        }

        /// <summary>The toasts' texts, in order.</summary>
        public List<string> Toasts
        {
            get
            {
                var toasts = new List<string>();
                foreach (string line in Text.Split('\n'))
                {
                    int at = line.IndexOf("[Toast", StringComparison.Ordinal);
                    if (at >= 0)
                    {
                        toasts.Add(line.Substring(line.IndexOf(']', at) + 1).Trim());
                    }
                }
                return toasts;
            }
        }

        public void Dispose()
        {
            Console.SetOut(console);
            EngineHost.LogToConsole = logging;
        }
    }
}
