using System;
using System.IO;
using System.Reflection;
using UnityEngine;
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
            Constants.TIME_URL = new Uri(Nowhere + "/slt/application.dat");
            DomainConstants.ApiDomains = new System.Collections.Generic.Dictionary<string, bool> { { Nowhere, true } };
            DomainConstants.FtpDomains = new System.Collections.Generic.Dictionary<string, bool> { { Nowhere, true } };
            Constants.Reload();
        }

        /// <summary>
        /// Points the client at the server stand-in through its settings (the mode file's URL and
        /// the domain tables), as a device whose domains are the server's.
        /// </summary>
        public static void UseServer(GameServer.StandInServer server)
        {
            Constants.TIME_URL = new Uri(server.Url + "/slt/application.dat");
            DomainConstants.ApiDomains = new System.Collections.Generic.Dictionary<string, bool> { { server.Url, true } };
            DomainConstants.FtpDomains = new System.Collections.Generic.Dictionary<string, bool> { { server.Url, true } };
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
            Plugins();
            SplashScene.Build();
            Assert.True(SplashScene.RunUntilSceneLoaded());
            Assert.Equal("Gamehall", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        public static void Plugins()
        {
            PluginHost.Reset();
        }
    }
}
