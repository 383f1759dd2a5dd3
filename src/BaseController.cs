using System;
using System.Collections.Generic;
using DalveRa;
using Server.Request;
using Server.Response;
using Server.http;
using Server.http.impl;
using Slots.Server;
using UnityEngine;

/// <summary>
/// Base of the game's screen controllers: the session, and the start-up steps that
/// PrepareApplication runs in order (domains, remote settings and localization, skin, game
/// properties, terms, login) plus opening the slot menu once a slot is chosen.
/// </summary>
public class BaseController : MonoBehaviour
{
    protected SessionData session = SessionData.Instance;

    /// <summary>
    /// The slot screen's controller and info bar (CommonHelper's), for the slot scripts.
    /// </summary>
    public SlotController SlotController { get { return CommonHelper.SlotController; } }

    public SlotMenuInfoBar SlotMenuInfoBar { get { return CommonHelper.SlotMenuInfoBar; } }

    /// <summary>
    /// Set up of the controller; subclasses start their own work here.
    /// </summary>
    public virtual void Init()
    {
    }

    #region Domains

    /// <summary>
    /// Picks the API domain (DomainConstants.M_URL) and the file domain (DomainConstants.F_URL).
    /// The last working ones (prefs Constants.LastSelectedDomain and LastSelectedStaticDomain) are
    /// tried first, then the enabled entries of DomainConstants.ApiDomains and FtpDomains in their
    /// order. An API domain counts when it answers the ping request with pong, a file domain when
    /// its ping file (Constants.FTP_PING) downloads. The picked domains are saved in those prefs
    /// and the content URLs rebuilt (Constants.Reload); the answer is true. It is false, and the
    /// domains are left as they were, when no API domain or no file domain answers.
    /// </summary>
    public void CheckDomains(Action<bool> onChecked)
    {
        string previousApiDomain = DomainConstants.M_URL;
        List<string> apiDomains = DomainCandidates(GamePrefs.GetString(Constants.LastSelectedDomain), DomainConstants.ApiDomains);
        List<string> fileDomains = DomainCandidates(GamePrefs.GetString(Constants.LastSelectedStaticDomain), DomainConstants.FtpDomains);

        FindApiDomain(apiDomains, 0, apiDomain =>
        {
            if (apiDomain == null)
            {
                LogUtil.E(this, "No API domain answers");
                DomainConstants.M_URL = previousApiDomain;
                Answer(onChecked, false);
                return;
            }

            FindFileDomain(fileDomains, 0, fileDomain =>
            {
                if (fileDomain == null)
                {
                    LogUtil.E(this, "No file domain answers");
                    DomainConstants.M_URL = previousApiDomain;
                    Answer(onChecked, false);
                    return;
                }

                DomainConstants.M_URL = apiDomain;
                DomainConstants.F_URL = fileDomain;
                GamePrefs.Add(Constants.LastSelectedDomain, apiDomain);
                GamePrefs.Add(Constants.LastSelectedStaticDomain, fileDomain);
                Constants.Reload();
                LogUtil.D(this, string.Format("Domains: API [{0}], files [{1}]", apiDomain, fileDomain));
                Answer(onChecked, true);
            });
        });
    }

    /// <summary>
    /// The saved domain first (when set), then the enabled domains of the table, each once.
    /// </summary>
    private static List<string> DomainCandidates(string savedDomain, Dictionary<string, bool> domains)
    {
        var candidates = new List<string>();
        if (!string.IsNullOrEmpty(savedDomain))
        {
            candidates.Add(savedDomain);
        }
        foreach (KeyValuePair<string, bool> domain in domains)
        {
            if (domain.Value && !candidates.Contains(domain.Key))
            {
                candidates.Add(domain.Key);
            }
        }
        return candidates;
    }

    /// <summary>
    /// Pings the candidates one after another; gives the first that answers, or null.
    /// </summary>
    private void FindApiDomain(List<string> domains, int index, Action<string> onFound)
    {
        if (index >= domains.Count)
        {
            onFound(null);
            return;
        }

        string domain = domains[index];
        DomainConstants.M_URL = domain;
        ServerHelper.PingServer(answered =>
        {
            if (answered)
            {
                onFound(domain);
            }
            else
            {
                LogUtil.D(this, string.Format("API domain [{0}] does not answer", domain));
                FindApiDomain(domains, index + 1, onFound);
            }
        });
    }

    /// <summary>
    /// Downloads the ping file from the candidates one after another; gives the first that has it,
    /// or null.
    /// </summary>
    private void FindFileDomain(List<string> domains, int index, Action<string> onFound)
    {
        if (index >= domains.Count)
        {
            onFound(null);
            return;
        }

        string domain = domains[index];
        DownloadFileRequest request = new DownloadFileRequest(domain + Constants.FTP_PING);

        SlotsServerClient.Instance.DownloadFile(request,
            (IHttpResponse response) =>
            {
                onFound(domain);
            },
            (ErrorData error) =>
            {
                LogUtil.D(this, string.Format("File domain [{0}] does not answer", domain));
                FindFileDomain(domains, index + 1, onFound);
            }, false);
    }

    #endregion

    #region Remote settings

    /// <summary>
    /// Downloads the app's localization (Constants.APP_SETTING_URL for this platform and build)
    /// into Localization, and sets the game mode from it: when the app's settings are there the
    /// game runs online in real mode, otherwise offline in demo mode.
    /// </summary>
    public void CheckLocalizationGameMode(Action onChecked)
    {
        string url = string.Format(Constants.APP_SETTING_URL, session.Platform, BuildVersion());
        DownloadText(url, csv =>
        {
            bool loaded = csv != null && LoadLocalization(csv);
            session.IsRealMode = loaded;
            session.IsOfflineMode = !loaded;
            LogUtil.D(this, string.Format("Game mode: {0}", loaded ? "real, online" : "demo, offline"));
            Complete(onChecked);
        });
    }

    /// <summary>
    /// Asks the server for the player's skin. No request for it exists, so the original skin
    /// stays and the step completes.
    /// </summary>
    public void GetSkin(Action onLoaded)
    {
        Complete(onLoaded);
    }

    /// <summary>
    /// Downloads the game properties (Constants.GAME_DATA for this platform and build): lines
    /// "key=value", blank lines and lines starting with '#' or '!' skipped. Each value is stored
    /// in the prefs under its key, where the game reads it (e.g. OSAppKey, FBAppID,
    /// TermsVersion). Start-up goes on when the file is not there.
    /// </summary>
    public void DownloadGameProperty(Action onLoaded)
    {
        string url = string.Format(Constants.GAME_DATA, session.Platform, BuildVersion());
        DownloadText(url, properties =>
        {
            if (properties != null)
            {
                foreach (string rawLine in properties.Split('\n'))
                {
                    string line = rawLine.Trim();
                    int separator = line.IndexOf('=');
                    if (line.Length == 0 || line[0] == '#' || line[0] == '!' || separator <= 0)
                    {
                        continue;
                    }
                    string key = line.Substring(0, separator).Trim();
                    string value = line.Substring(separator + 1).Trim();
                    GamePrefs.Add(key, value);
                    LogUtil.D(this, string.Format("Property [{0}] = [{1}]", key, value));
                }
            }
            Complete(onLoaded);
        });
    }

    /// <summary>
    /// Downloads the terms of the version that the properties give (session.TermsVersion,
    /// Constants.TERMS_DATA), a localization CSV whose texts the agreement pages show, and adds
    /// them to Localization. Start-up goes on when the file is not there.
    /// </summary>
    public void LoadTerms(Action onLoaded)
    {
        string url = string.Format(Constants.TERMS_DATA, session.TermsVersion);
        DownloadText(url, csv =>
        {
            if (csv != null)
            {
                LoadLocalization(csv);
            }
            Complete(onLoaded);
        });
    }

    private string BuildVersion()
    {
        return session.SlotVariables != null ? session.SlotVariables.BuildVersion : string.Empty;
    }

    /// <summary>
    /// Adds a CSV of texts ("KEY,English,Russian,..." and a row per key) to Localization.
    /// </summary>
    private bool LoadLocalization(string csv)
    {
        bool loaded = Localization.LoadCSV(System.Text.Encoding.UTF8.GetBytes(csv), true);
        if (!loaded)
        {
            LogUtil.E(this, "Localization CSV not loaded");
        }
        return loaded;
    }

    /// <summary>
    /// Downloads a file and gives its text, or null when it could not be had (error reply, empty
    /// body).
    /// </summary>
    private void DownloadText(string url, Action<string> onDone)
    {
        DownloadFileRequest request = new DownloadFileRequest(url);

        SlotsServerClient.Instance.DownloadFile(request,
            (IHttpResponse response) =>
            {
                string text = response.GetBodyAsText();
                onDone(string.IsNullOrEmpty(text) ? null : text);
            },
            (ErrorData error) =>
            {
                LogUtil.D(this, string.Format("Download of [{0}] failed: {1}", url, error));
                onDone(null);
            }, false);
    }

    #endregion

    #region Login

    /// <summary>
    /// Logs in by the stored login and fast-login key (prefs Constants.SettingsCredentialLogin and
    /// SettingsCredentialFastKey). On success the account is loaded and onSuccess runs; onFail runs
    /// when no key is stored or the server refuses it.
    /// </summary>
    public void FastLogin(Action onSuccess, Action onFail)
    {
        string login = GamePrefs.GetString(Constants.SettingsCredentialLogin);
        string fastKey = GamePrefs.GetString(Constants.SettingsCredentialFastKey);
        if (string.IsNullOrEmpty(login) || string.IsNullOrEmpty(fastKey))
        {
            LogUtil.D(this, "No fast login key stored");
            Complete(onFail);
            return;
        }

        var request = new FastLoginRequest { Login = login, FKey = fastKey };
        ServerHelper.SendRequest(request, (AuthData data) =>
        {
            LogUtil.D(this, "Fast login ok: " + data);
            OnLoggedIn(data, null, onSuccess);
        }, (ErrorData error) =>
        {
            LogUtil.D(this, "Fast login refused: " + error);
            Complete(onFail);
        });
    }

    /// <summary>
    /// Logs in with the stored password (pref Constants.SettingsCredentialPassword), identified by
    /// the stored e-mail (SettingsCredentialEmail) or else by this device's udid. With no stored
    /// password it first registers an account for the udid and then logs in with it. The login,
    /// e-mail, password and fast-login key are stored, the account is loaded and onSuccess runs.
    /// </summary>
    public void Login(Action onSuccess)
    {
        string password = GamePrefs.GetString(Constants.SettingsCredentialPassword);
        if (string.IsNullOrEmpty(password))
        {
            Register(onSuccess);
            return;
        }

        SendLogin(GamePrefs.GetString(Constants.SettingsCredentialEmail), password, onSuccess);
    }

    private void SendLogin(string email, string password, Action onSuccess)
    {
        var request = new LoginRequest { Email = email, Udid = session.DeviceIdentifier, Password = password };
        ServerHelper.SendRequest(request, (AuthData data) =>
        {
            LogUtil.D(this, "Login ok: " + data);
            OnLoggedIn(data, password, onSuccess);
        }, OnLoginError);
    }

    /// <summary>
    /// Registers an account for this device's udid with a new password, with the referral data
    /// the app has (the install referrer and transaction id that AppsFlyer stored, else the
    /// build's referral), then logs in with it.
    /// </summary>
    private void Register(Action onSuccess)
    {
        string referrer = GamePrefs.GetString(Constants.SettingsGoogleReferrer);
        if (string.IsNullOrEmpty(referrer) && session.SlotVariables != null)
        {
            referrer = session.SlotVariables.Referral;
        }

        var request = new RegisterRequest
        {
            Udid = session.DeviceIdentifier,
            Password = Guid.NewGuid().ToString("N").Substring(0, 10),
            Referral = referrer,
            Tr = GamePrefs.GetString(Constants.SettingsGoogleReferrerTr),
            TransactionId = GamePrefs.GetString(Constants.SettingsRealTransactionId),
            AdId = session.AdvertisingIdentifier
        };
        ServerHelper.SendRequest(request, (AuthData data) =>
        {
            LogUtil.D(this, "Registered: " + data);
            StoreCredentials(data, request.Password);
            SendLogin(data != null ? data.Email : null, request.Password, onSuccess);
        }, OnLoginError);
    }

    /// <summary>
    /// Stores what the server answered, marks the session logged in, loads the account, then runs
    /// onSuccess.
    /// </summary>
    private void OnLoggedIn(AuthData data, string password, Action onSuccess)
    {
        StoreCredentials(data, password);
        session.IsLoggedIn = true;
        SendInstallReferral();
        ServerHelper.LoadUserData(() => Complete(onSuccess));
    }

    /// <summary>
    /// Gives the account the install referrer and transaction id that AppsFlyer stored (prefs
    /// Constants.SettingsGoogleReferrer and SettingsRealTransactionId) while its flag
    /// (session.IsReferrerUpdated, IsTrIdUpdated) says the server does not have it yet; the flag is
    /// set once the server took it.
    /// </summary>
    private void SendInstallReferral()
    {
        string referrer = GamePrefs.GetString(Constants.SettingsGoogleReferrer);
        if (!session.IsReferrerUpdated && !string.IsNullOrEmpty(referrer))
        {
            ServerHelper.ChangeReferrer(referrer, updated => session.IsReferrerUpdated = updated);
        }
        string transactionId = GamePrefs.GetString(Constants.SettingsRealTransactionId);
        if (!session.IsTrIdUpdated && !string.IsNullOrEmpty(transactionId))
        {
            ServerHelper.ChangeTransactionId(transactionId, updated => session.IsTrIdUpdated = updated);
        }
    }

    /// <summary>
    /// Keeps the non-empty parts of the answer and the password for the next start.
    /// </summary>
    private static void StoreCredentials(AuthData data, string password)
    {
        if (data != null)
        {
            if (!string.IsNullOrEmpty(data.Login))
            {
                GamePrefs.Add(Constants.SettingsCredentialLogin, data.Login);
            }
            if (!string.IsNullOrEmpty(data.Email))
            {
                GamePrefs.Add(Constants.SettingsCredentialEmail, data.Email);
            }
            if (!string.IsNullOrEmpty(data.FKey))
            {
                GamePrefs.Add(Constants.SettingsCredentialFastKey, data.FKey);
            }
        }
        if (!string.IsNullOrEmpty(password))
        {
            GamePrefs.Add(Constants.SettingsCredentialPassword, password);
        }
    }

    private void OnLoginError(ErrorData error)
    {
        LogUtil.E(this, "Login failed: " + error);
        string message = error != null && error.CommonErrDesc != null && !string.IsNullOrEmpty(error.CommonErrDesc.Message)
            ? error.CommonErrDesc.Message
            : Constants.ServerError;
        PhoneUtils.ShowToast(message, true);
    }

    #endregion

    /// <summary>
    /// Opens the slot menu scene of the current mode (Slotmenu for real mode, SlotmenuDemo
    /// otherwise), which loads the slot saved in the "selectedSlot" pref. Open popups are closed
    /// first.
    /// </summary>
    public void OpenSlotMenu()
    {
        if (PopupManager.IsOpenedPopupExist())
        {
            PopupManager.CloseAllPopups();
        }
        string scene = session.IsRealMode ? Constants.SettingsSlotMenuScene : Constants.SettingsDemoSlotMenuScene;
        LogUtil.D(this, string.Format("Opening slot menu [{0}]...", scene));
        session.LoadScene(scene);
    }

    private static void Answer(Action<bool> callback, bool value)
    {
        if (callback != null)
        {
            callback(value);
        }
    }

    private static void Complete(Action callback)
    {
        if (callback != null)
        {
            callback();
        }
    }
}
