/*
 * Runs the startup sequence: it sets the language and session flags, chooses between a
 * server-backed real mode and an offline demo mode, then loads the matching hall scene behind a
 * progress bar. Start calls LoadServerTime, which goes straight to Init when the cash-in flag is
 * set, asks the time URL and decides from its body otherwise, or falls back to StartOfflineMode
 * without a network. Init chains asynchronous base-class callbacks that lead into StartLoad, which
 * ends in LoadSlots. LoadSlots either prepares the slot list and starts Load, or sets the
 * orientation and starts LoadDemo. The scene coroutines hold scene activation until the bar is
 * full and the load is ready.
 */
using System.Collections;
using Analytics;
using BestHTTP;
using Prime31;
using Slots.Scripts.Common;
using DalveRa;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;

public class PrepareApplication : BaseController
{
    public GameObject iOS;
    public GameObject DemoLoader;

    public AppsFlyerController appsFlyerController;
    public FacebookController facebookController;

    /// <summary>
    /// Starts as the DemoLoader bar; on the online path StartLoad swaps it for the iOS bar and
    /// carries the current value over.
    /// </summary>
    private LoadingProgressBar progressBar;
    private LoadingProgressBar progressBarReal;

    /// <summary>
    /// Scene load shared by the loading coroutines; each one overwrites it when it starts.
    /// </summary>
    private AsyncOperation ao;

    /// <summary>
    /// Set by LoadSlots on its online branch; when the session is not offline, the load coroutines
    /// need it together with IsLoggedIn before activating a scene.
    /// </summary>
    private bool SuccessLoadedList;

    /// <summary>
    /// Set by LoadServerTime or OnTimeRequestFinished and read by Init to pick its branch.
    /// </summary>
    private bool UseRealMode;

    private float Timer;

    /// <summary>
    /// Runs before Start, so the language and Constants are reloaded before any loading logic reads
    /// them.
    /// </summary>
    void Awake()
    {
        getAdvertisingIdentifier();
        session.ShowNotificationInSession = true;
        Application.targetFrameRate = 30;
        // A saved AppLanguage preference wins over this default; the default is stored only when
        // no language has been saved yet.
        SystemLanguage appLanguage = SystemLanguage.Russian;
        GamePrefs.Add("AppLanguageShort", "ru");

        // Must resolve here, because both Init and StartOfflineMode reset and fill this bar before
        // StartLoad can replace it.
        progressBar = DemoLoader.transform.Find("Progress Bar").GetComponent<LoadingProgressBar>();

        LogUtil.D(string.Format("Current language => {0}", appLanguage));
        if (string.IsNullOrEmpty(GamePrefs.GetString("AppLanguage", string.Empty)))
        {
            Localization.language = appLanguage.ToString();
            GamePrefs.Add("AppLanguage", Localization.language);
            Constants.Reload();
        }
        else
        {
            Localization.language = GamePrefs.GetString("AppLanguage");
            Constants.Reload();
        }
    }

    void getAdvertisingIdentifier()
    {
        // The callback arrives later; the identifier is kept only when there is no error and
        // tracking is on, and is set to null otherwise.
        Application.RequestAdvertisingIdentifierAsync((string advertisingId, bool trackingEnabled, string error) =>
        {
            Debug.Log("Received advertising identifier - id: " + string.Format("[{0}]\n", advertisingId)
            + string.Format("trackingEnabled: [{0}]\n" +
                "error: [{1}]", trackingEnabled, error));

            if (string.IsNullOrEmpty(error) && trackingEnabled)
            {
                session.AdvertisingIdentifier = advertisingId;
            }
            else
            {
                session.AdvertisingIdentifier = null;
            }
        });
    }

    void Start()
    {
        LogUtil.D(this, "PrepareApplication Start");
        session.IsFun = false;
        session.ShowFirstBillingPopup = true;
        session.IsFirstOpeningGamehall = true;

        // Launch counter persisted across runs: a stored 4 becomes 5.
        var prevLaunchCount = GamePrefs.GetLong("launchCount", 0L);
        GamePrefs.Add("launchCount", ++prevLaunchCount);

        // Falls back to an empty list so later code always gets a list, even on first run.
        session.ShowedObtainedBonusesList = GamePrefs.Get<List<string>>("ShowedObtainedBonuses", null, true) ?? new List<string>();
        LoadServerTime();
    }

    /// <summary>
    /// Loading server time and set current user session
    /// </summary>
    public void LoadServerTime()
    {
        // Without a network the game goes offline at once; with the cash-in flag set the time
        // request is skipped and real mode is assumed.
        if (PhoneUtils.IsNetworkAvailable())
        {
            if (session.IsCashInDep)
            {
                UseRealMode = true;
                Init();
                GetWPNotificationName();
            }
            else
            {
                UseRealMode = false;
                // Asynchronous; OnTimeRequestFinished continues the startup when the response
                // arrives.
                var request = new HTTPRequest(Constants.TIME_URL, OnTimeRequestFinished);
                request.Send();
            }
        }
        else
        {
            StartOfflineMode();
        }
    }

    /// <summary>
    /// Offline entry: resets the bar, starts the slow fill, and marks the session as demo and
    /// offline so StartLoad takes its offline branch.
    /// </summary>
    public void StartOfflineMode()
    {
        progressBar.SceneLoadProgress = 0;
        StartCoroutine(IncrementProgress());
        session.IsRealMode = false;
        session.IsOfflineMode = true;
        StartLoad();
    }

    /// <summary>
    /// Real mode is chosen only when the body contains the key text; an empty body or any
    /// exception, such as reading a null response, gives demo mode. Init and GetWPNotificationName
    /// run in every case.
    /// </summary>
    void OnTimeRequestFinished(HTTPRequest request, HTTPResponse response)
    {
        try
        {
            LogUtil.D("Request Finished! Received: " + response.DataAsText);

            if (!string.IsNullOrEmpty(response.DataAsText))
            {
                var jsonObj = response.DataAsText;
                var siteKey = "jaltavel_3x5";
                LogUtil.D(string.Format("Get value for key {0}", siteKey));
                // A plain substring test, not JSON parsing: the key anywhere in the text counts.
                if (!string.IsNullOrEmpty(jsonObj) && jsonObj.Contains(siteKey))
                {
                    LogUtil.D(string.Format("Value for key {0} found", siteKey));
                    UseRealMode = true;
                }
                else
                {
                    LogUtil.D(string.Format("Value for key {0} not found", siteKey));
                    UseRealMode = false;
                }
            }
            else
            {
                UseRealMode = false;
            }
        }
        catch
        {
            UseRealMode = false;
            LogUtil.E(this, "Error get server time");
        }
        Init();

        GetWPNotificationName();

    }

    public void GetWPNotificationName()
    {
    }

    /// <summary>
    /// Both branches start the slow fill towards 0.65 first, so the bar keeps moving while the
    /// asynchronous checks run.
    /// </summary>
    public override void Init()
    {
        base.Init();
        progressBar.SceneLoadProgress = 0;
        StartCoroutine(IncrementProgress());

        if (UseRealMode)
        {
            // A false result from the domain check falls back to StartOfflineMode; a lost network
            // after a passed check sets the offline flags directly and loads.
            CheckDomains(real =>
            {
                if (real)
                {
                    if (PhoneUtils.IsNetworkAvailable())
                    {
                        CheckLocalizationGameMode(() =>
                        {

                            // The cash-in flag overrides whatever offline state was in place
                            // before this point and forces the online path.
                            if (session.IsCashInDep)
                            {
                                session.IsOfflineMode = false;
                                session.IsRealMode = true;
                            }

                            // Offline sessions skip the skin step and load at once.
                            if (session.IsOfflineMode)
                            {
                                StartLoad();
                            }
                            else
                            {
                                GetSkin(() =>
                                {
                                    StartLoad();
                                });
                            }
                        });
                    }
                    else
                    {
                        session.IsRealMode = false;
                        session.IsOfflineMode = true;
                        StartLoad();
                    }
                }
                else
                {
                    StartOfflineMode();
                }
            });
        }
        else
        {
            // Demo branch: billing is set up and a single product is queried only for logging;
            // StartLoad does not wait for the result.
            LogUtil.D(string.Format("Google IAP key [{0}]", session.SlotVariables.GoogleIAP));
            GoogleIAB.init(session.SlotVariables.GoogleIAP);

            if (!session.CashierItemsUpdated)
            {
                var items = new string[] { "coinspack1" };
                IAP.requestProductData(items, items, (productList) =>
                {
                    LogUtil.D(string.Format("Product list received => {0}", StringUtil.List2Str(productList, ",")));
                });
            }

            session.IsRealMode = false;
            session.IsOfflineMode = true;

            StartLoad();
        }
    }

    /// <summary>
    /// Start loading...
    /// </summary>
    private void StartLoad()
    {
        // Offline: English, fun mode and notification settings, then LoadSlots directly. Online:
        // switches the visible loader and orientation, then chains game properties, terms, Russian
        // language and login before LoadSlots.
        if (session.IsOfflineMode)
        {
            Localization.language = SystemLanguage.English.ToString();
            GamePrefs.Add("AppLanguage", Localization.language);
            Constants.Reload();
            session.IsFun = true;
            NotificationCenter.Instance.RegisterNotificationSettings();
            LoadSlots();
        }
        else
        {
            // Prepare progress bar
            var progressValue = progressBar.SceneLoadProgress;
            // The value is read before the swap so the new bar continues from where the demo bar
            // stopped, e.g. 0.42 stays 0.42. The running IncrementProgress loop reads this field
            // at each step, so it keeps filling the new bar.
            progressBar = iOS.transform.Find("Progress Bar").GetComponent<LoadingProgressBar>();
            if (progressBar)
            {
                progressBar.SceneLoadProgress = progressValue;
            }

            DemoLoader.SetActive(false);
            session.CheckOrientation = true;
            session.IsPortraitMode = false;
            PhoneUtils.ChangeOrientation(true);
            // GetRegDate stores the current time when no billing date is set, so this log line
            // also has that side effect.
            LogUtil.D("Last billing date => " + GetRegDate());

            appsFlyerController.enabled = true;
            
            DownloadGameProperty(() =>
            {
                OneSignalManager.Instance.Init();
                
                facebookController.enabled = true;
                LoadTerms(() =>
                {
                    Localization.language = SystemLanguage.Russian.ToString();
                    GamePrefs.Add("AppLanguage", Localization.language);
                    Constants.Reload();
                    // FastLogin receives LoadSlots as one action, and as the other a call to Login
                    // that then runs LoadSlots, so either route ends in LoadSlots.
                    FastLogin(LoadSlots, () =>
                    {
                        Login(() =>
                        {
                            LoadSlots();
                        });
                    });
                });
            });
        }
    }

    /// <summary>
    /// <para>Get last billing date</para>
    /// <para>Get current date in sec if last billing date not set</para>
    /// </summary>
    private long GetRegDate()
    {
        // Zero means unset: it is replaced with the current Unix time in whole seconds and saved
        // in the session, so later calls return that same value.
        long regDate = session.LastBillingDate;
        if (regDate == 0)
        {
            System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            session.LastBillingDate = (long)(System.DateTime.UtcNow - epochStart).TotalSeconds;
            regDate = session.LastBillingDate;
        }
        return regDate;
    }

    /// <summary>
    /// Builds product ids by formatting each demo cashier item with the purchase format; the
    /// callback gets true only when exactly as many products come back as were requested. When
    /// cashier items are already updated nothing is requested and the callback never runs.
    /// </summary>
    private void LoadProductItems(System.Action<bool> callback)
    {
        LogUtil.D(string.Format("Google IAP key [{0}]", session.SlotVariables.GoogleIAP));
        GoogleIAB.init(session.SlotVariables.GoogleIAP);

        if (!session.CashierItemsUpdated)
        {
            string[] items = new string[Constants.DemoCashierItems.Length];
            for (int i = 0; i < Constants.DemoCashierItems.Length; i++)
            {
                items[i] = string.Format(Constants.PurchaseItemFormat, Constants.DemoCashierItems[i]);
            }
            IAP.requestProductData(items, items, (productList) =>
            {
                LogUtil.D("Product list received => " + StringUtil.List2Str(productList, ","));
                if (callback != null)
                {
                    callback.Invoke(productList != null && productList.Count == Constants.DemoCashierItems.Length);
                }
            });
        }
    }

    /// <summary>
    /// Adds 0.01 every 0.09 s until just past 0.65, about 66 steps or roughly 6 s from zero, and
    /// then stops, leaving the rest to the load coroutines.
    /// </summary>
    private IEnumerator IncrementProgress()
    {
        while (progressBar.SceneLoadProgress <= 0.65f)
        {
            progressBar.SceneLoadProgress += 0.01f;
            yield return new WaitForSeconds(.09f);
        }
        yield return null;
    }

    /// <summary>
    /// Loads the demo slot menu instead of a hall, selects and prepares the offline slot, and saves
    /// the final progress value in preferences.
    /// </summary>
    private IEnumerator LoadSingleSceneDemo()
    {
        LogUtil.D("Loading offline demo slot menu...");
        AdManager.Init();
        ao = session.LoadScene("SlotmenuDemo");
        if (ao != null)
        {
            // Activation is held back so the new scene does not replace this one before the bar is
            // full.
            ao.allowSceneActivation = false;
        }
        GamePrefs.Add("selectedSlot", session.SlotVariables.OfflineSlotId);
        OfflineModeStorage.Init(session.SlotVariables.OfflineSlotId);
        LogUtil.D(this, "Filling progress bar...");
        // From about 0.66 this takes around 34 steps of 0.03 s, roughly one second, to reach 1.
        while (progressBar.SceneLoadProgress <= 0.99f)
        {
            progressBar.SceneLoadProgress += 0.01f;
            yield return new WaitForSeconds(.03f);
        }
        LogUtil.D(this, "Filling progress bar...ok");
        if (ao != null)
        {
            while (!ao.isDone)
            {
                // Unity stops async progress at 0.9 while activation is disallowed, so 0.9 means
                // the scene is ready; the loop keeps polling each frame until isDone.
                if (ao.progress >= 0.9f)
                {
                    progressBar.SceneLoadProgress = 1;
                    GamePrefs.Add("SplashProgressValue", progressBar.SceneLoadProgress);
                    // Offline sessions activate right away; online ones wait until the slot list
                    // is loaded and the user is logged in.
                    if (session.IsOfflineMode || (SuccessLoadedList && session.IsLoggedIn))
                    {
                        LogUtil.D("Loading offline demo slot menu...ok");
                        ao.allowSceneActivation = true;
                    }
                }
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Picks the real or demo hall from IsRealMode, then follows the same hold, fill and activate
    /// steps as the other loaders.
    /// </summary>
    private IEnumerator Load()
    {
        LogUtil.D("Loading gamehall...");
        if (session.IsRealMode)
        {
            ao = session.LoadScene("Gamehall");
        }
        else
        {
            ao = session.LoadScene("GamehallDemo");
        }
        if (ao != null)
        {
            ao.allowSceneActivation = false;
        }
        LogUtil.D(this, "Filling progress bar...");
        while (progressBar.SceneLoadProgress <= 0.99f)
        {
            progressBar.SceneLoadProgress += 0.01f;
            yield return new WaitForSeconds(.03f);
        }
        LogUtil.D(this, "Filling progress bar...ok");
        if (ao != null)
        {
            while (!ao.isDone)
            {
                if (ao.progress >= 0.9f)
                {
                    progressBar.SceneLoadProgress = 1;
                    if (session.IsOfflineMode || (SuccessLoadedList && session.IsLoggedIn))
                    {
                        LogUtil.D("Loading gamehall scene...ok");
                        ao.allowSceneActivation = true;
                    }
                }
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Initialises ads before loading the demo hall; the activation rules match Load.
    /// </summary>
    private IEnumerator LoadDemo()
    {
        AdManager.Init();
        LogUtil.D("Loading offline demo gamehall...");
        ao = session.LoadScene("GamehallDemo");
        if (ao != null)
        {
            ao.allowSceneActivation = false;
        }
        LogUtil.D(this, "Filling progress bar...");
        while (progressBar.SceneLoadProgress <= 0.99f)
        {
            progressBar.SceneLoadProgress += 0.01f;
            yield return new WaitForSeconds(.03f);
        }
        LogUtil.D(this, "Filling progress bar...ok");
        if (ao != null)
        {
            while (!ao.isDone)
            {
                if (ao.progress >= 0.9f)
                {
                    progressBar.SceneLoadProgress = 1;
                    if (session.IsOfflineMode || (SuccessLoadedList && session.IsLoggedIn))
                    {
                        LogUtil.D("Loading offline demo gamehall scene...ok");
                        ao.allowSceneActivation = true;
                    }
                }
                yield return 0;
            }
        }
    }

    private void LoadSlots()
    {
        // Resets the saved splash progress before any scene load starts.
        GamePrefs.Add("SplashProgressValue", 0f);
        // The online branch runs when the session is not offline or real mode is set; an offline
        // demo session takes the else branch.
        if ((!session.IsOfflineMode || session.IsRealMode))
        {
            var cacheFile = string.Format("cache/slots-size-{0}", session.Platform);
            var slotSizes = JsonUtil.DeserializeFromFile<SlotItemsList>(cacheFile);
            var oldList = session.SlotList;
            foreach (var item in session.SlotVariables.Slots)
            {
                // Each slot records the bundle version and keeps the server version as NewVersion
                // before it is compared with the previous list.
                item.DownloadVersion = session.SlotVariables.BundleVersion;
                item.NewVersion = item.Version;
                if (oldList != null && oldList.Count > 0)
                {
                    foreach (var oldItem in oldList)
                    {
                        if (item.Id.Equals(oldItem.Id))
                        {
                            // When the server version differs from the stored one, the slot is
                            // flagged and keeps its old version: old 3 and new 4 give Version 3,
                            // NewVersion 4 and UpdateSlot true. The fruit slot is never flagged.
                            if (item.Version != oldItem.Version && !item.Id.Equals("fruit"))
                            {
                                LogUtil.D(String.Format("UPDATE Slot[{0}] local version [{1}] new version [{2}]", item.Id, oldItem.Version, item.Version));
                                item.UpdateSlot = true;
                                item.Version = oldItem.Version;
                            }
                        }
                    }
                }

                // Both sizes are set to the full size from the cache file, truncated to int.
                foreach (var sizeItem in slotSizes.Slots)
                {
                    if (item.Id.Equals(sizeItem.SlotId))
                    {
                        item.SlotSize = (int)sizeItem.SlotFullSize;
                        item.NeedSize = (int)sizeItem.SlotFullSize;
                    }
                }
            }
            // The old list is replaced only after the merge, because the loop above reads it.
            session.SlotList = session.SlotVariables.Slots;
            session.SetSlotsDownloadedState();
            SuccessLoadedList = true;
            StartCoroutine(Load());
        }
        else
        {
            // Portrait demo locks the screen to portrait and turns orientation checks off;
            // otherwise the checks stay on.
            if (session.UsePortraitDemo)
            {
                PhoneUtils.ChangeOrientation(false);
                Screen.orientation = ScreenOrientation.Portrait;
                session.CheckOrientation = false;
            }
            else
            {
                session.CheckOrientation = true;
            }
            StartCoroutine(LoadDemo());
        }
    }
}
