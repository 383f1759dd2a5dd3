// The start: a console program that does the Unity player's part for the splash scene. The scene is
// an engine asset, so this builds the objects that PrepareApplication reads from the inspector, runs
// the frame loop and prints where the start ends.
using System;
using System.Collections.Generic;
using Analytics;
using DalveRa;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SplashScene
{
    /// <summary>
    /// Builds the splash objects as the scene holds them and activates them, as the engine does when
    /// the scene loads: inspector fields are set before Awake runs.
    /// </summary>
    public static PrepareApplication Build()
    {
        var root = new GameObject("PrepareApplication");
        root.SetActive(false);
        var prepare = root.AddComponent<PrepareApplication>();
        prepare.DemoLoader = Loader("DemoLoader");
        prepare.iOS = Loader("iOS");
        var appsFlyer = new GameObject("AppsFlyerTrackerCallbacks");
        appsFlyer.SetActive(false);
        appsFlyer.AddComponent<AppsFlyerTrackerCallbacks>();
        prepare.appsFlyerController = appsFlyer.AddComponent<AppsFlyerController>();
        prepare.appsFlyerController.enabled = false;
        var facebook = new GameObject("FacebookController");
        facebook.SetActive(false);
        prepare.facebookController = facebook.AddComponent<FacebookController>();
        prepare.facebookController.enabled = false;
        appsFlyer.SetActive(true);
        facebook.SetActive(true);
        root.SetActive(true);
        return prepare;
    }

    private static GameObject Loader(string name)
    {
        var loader = new GameObject(name);
        var bar = new GameObject("Progress Bar");
        bar.transform.parent = loader.transform;
        var label = new GameObject("Label");
        label.transform.parent = bar.transform;
        var progress = bar.AddComponent<LoadingProgressBar>();
        progress.ProgressBar = bar.AddComponent<UIProgressBar>();
        progress.ProgressLabel = label.AddComponent<UILabel>();
        return loader;
    }

    /// <summary>Runs frames until a scene other than the splash is active.</summary>
    public static bool RunUntilSceneLoaded(int maxFrames = 20000)
    {
        return EngineHost.RunUntil(() => !string.IsNullOrEmpty(SceneManager.GetActiveScene().name), maxFrames);
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        // The game's server: the stand-in's address unless another is given.
        string server = "http://127.0.0.1:8085";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": EngineHost.DataPath = args[i + 1]; break;
                case "--network": EngineHost.InternetReachability = args[i + 1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
                case "--server": server = args[i + 1]; break;
                default: Console.Error.WriteLine("usage: Example [--data DIR] [--network on|off] [--server URL]"); return 2;
            }
        }
        // The mode file and the domains that the start checks are the server's.
        Constants.TIME_URL = new Uri(server + "/slt/application.dat");
        DomainConstants.ApiDomains = new Dictionary<string, bool> { { server, true } };
        DomainConstants.FtpDomains = new Dictionary<string, bool> { { server, true } };
        EngineHost.LogToConsole = Environment.GetEnvironmentVariable("SECURITY_LOG") == "1";

        SplashScene.Build();
        bool loaded = SplashScene.RunUntilSceneLoaded();
        var session = SessionData.Instance;
        Console.WriteLine("mode: " + (session.IsRealMode ? "real" : "demo") + (session.IsOfflineMode ? ", offline" : ", online"));
        Console.WriteLine("language: " + Localization.language);
        Console.WriteLine("launch count: " + GamePrefs.GetLong("launchCount", 0L));
        if (session.IsLoggedIn)
        {
            Console.WriteLine("login: " + session.Profile.Login);
            Console.WriteLine("balance: " + session.Balance);
        }
        Console.WriteLine("scene: " + (loaded ? SceneManager.GetActiveScene().name : "(none, still on the splash)"));
        return loaded ? 0 : 1;
    }
}
