using System;
using UnityEngine;
using System.Linq;
using System.Text;
using Server.Response;
using JetBrains.Annotations;
using Server.Response.User;
using DalveRa;
using System.Collections.Generic;
using Server.http.impl;
using Newtonsoft.Json;
using Server.Response.Cashier;
using BestHTTP;
using Server.Request;
using UI.Cashbox;

public class SessionData
{
    private List<string> _mobilesList = new List<string>();

    private static SessionData _instance;

	public string NextSlotName; // Хранение выбранного слота для загрузки данных.
	public string SoonSlotName; // Хранение выбранного слота для последущей загрузки данных.
	public bool IsLoggedIn;// Значение устанавливаем после проверки ключей.
	public bool IsLoggedFromRestore; // Значение устанавливаем когода зашли с восстановления ключей.
	public AssetBundle Bundle; // Для хранения присланого бандла со слотом. Присваиваем AssetData.
	public bool IsFun; 
	public bool IsUSD;
    public List<string> SubjectsList;
	public string SessionKey;
    public string NextScene;
    public bool SlotDebugMode;
    public string AdvertisingIdentifier;
    // Unique identifier from device
    private string _DeviceIdentifier;

    // Is first time from open restore popup
    public bool IsFirstOpeningGamehall;

    // Is need reopen restore key pop-up
    public bool ReopenRestorePopup;

	/// <summary>
	/// Откладка ориентации при переходе со слота в геймхолл, 
    /// чтобы при возврате выбрался правильный чекбокс
	/// </summary>
	public bool CheckOrientation;

    private bool _isRealMode, _isOfflineMode;

    // When popup windows was showed
    public bool IsPopupShowed;

    public RegistrationType RegistrationPopupType;

	// Need for showing First Bonus popup in Gamehall. 
	public bool ShowFirstBillingPopup;

	// Nead for  check current scene
	public bool IsSlotMenuLoaded;

	// Nead for autoplay popup checking
	public bool IsAutoplayWasStopped; 

    // Bet values
    public double LifeBet;
    public double MaxBet;
    public double RemoteDefaultBet;
    private double _defaultBet, _defaultFunBet;
    public List<double> RemoteBets;

    // If demo whitepay cashier is enable
    public bool IsDemoWPCashierEnable;

    // Array of sums for first offer
    public int[] TempOtherBillingSum = new int[3];
    public int[] TempIndexBillingSum = new int [] { -1, -1, -1 };

    // Current balance
    public double TempUserBalance;

    // User email for activate account (or register) after cashier payment
    public string TempUserEmail;

    // Current PaymentDetails
    public PaymentDetails PaymentDetails;

    // Bonus that user just get (in popup)
    public BaseBonusData ReceivedBonus;

    // Demo1 or demo3 version
    public string DemoPurchaseItem;

    // To save last portrait mode
    public bool IsPortraitMode;

    // Previous level
	public int PrevScore;

    // Level for showing in restore key dialog (for discount offer) 
    public int TempPrevBonusesAmount;

	/// <summary>
	/// Первый вооспользованный бонус, для отображения при закрытии попапа
	/// </summary>
	public BonusItemInfo BonusComplete { get; set;}

    private SessionData()
    {
    }

	private DalveRa.SlotVariables _slotVariables; // серверная инфа о слоте
	public bool IsLevelChanged; // флаг изменения уровня (чтоб не вызывать лишние обращения к серверу для /v3/bonus)

	public static SessionData Instance {
		get {
			// Created on first access; the private constructor keeps this the only instance.
			if (_instance == null) {
				_instance = new SessionData ();
			}
			return _instance;
		}
	}

	public string Platform { 
		get { return "android"; }
	}

	public string ShortedPlatform { 
		// Always "a", the first letter of Platform.
		get { return Platform.Substring (0, 1); }
	}

	public string Currency { 
		get { return this.IsUSD ? "USD" : "RUB"; }
	}

	public bool IsBurzh { 
		get { return false; }
	}

    #region Credentials of account properties

    // User account information
    public UserInfoData UserData;

    // User Bonuses
    public BonusData UserBonuses;

    // Identifier
    public long ID;

    // Last name
    public string LastName;

    // First name
    public string FirstName;

    // Middle name
    public string MiddleName;

    // Gender
    public int Sex;

    // Birth date
    public DateTime? BirthDate;

    // User country
    public string Country;

    // City
    public string City;

    // Address
    public string Address;

    // Zip code
    public string ZipCode;

    // User phone number
    public string Mobile;

    // Time for sending letters
    public string GoodTime;

    #endregion

    // Information about activated bonuses
    public IDictionary<string, BonusItemInfo> Bonuses;

	// Поле для определения был ли апдейт в кэшере во время его запуска
	public bool IsCashierRefresh;

    // Required to know identifier of bonus needed after authorization  
    public string BonusSysNameToShow;

    // Nead for saving all showed wheel bonuses
    public List<string> ShowedBonusesList;

    // Nead for saving all showed boosters (obtaind bonuses)
    public List<string> ShowedObtainedBonusesList;

	// Уменьшенное окно со сроком активации и inGameName из списка бонусов
	public bool IsFromBonusList;

    // Pulse board data
    public List<PulseItemData> PulseData;

    // User cashier history transactions
    public List<CashierFullHistoryItem> CashierFullList;

    // Depcount of offer level from first time paying
    public int CountCreditCartDeposit; 

    // Type of payment from cashier if user changing level
    public PaymentType CashierInPaymentType;

	// For correct updating items in Deposit Form if isCashierRefresh goes through as True
	public bool CashierItemsUpdated;

	public IDictionary<string, Server.Response.Cashier.CashierSettingData> CashierSettingsDictionary;

	// Current count of pages, based on cashier full history 
	public int HistoryPagesCount;

	// For safe showing new/updated notifications at the current session only
	public bool ShowNotificationInSession;

	private List<DalveRa.SlotInfo> _slotList;

	public List<DalveRa.SlotInfo> SlotList { 
		get {
			// The filtered list is cached and reloaded only when it is null or empty, so switching
			// IsRealMode does not refresh it by itself; assigning SlotList does. Real mode keeps
			// slots with Enabled set, demo mode keeps those with IsEnabled cleared.
			if (_slotList == null || _slotList.Count == 0) {
				if (this.IsRealMode) {
					_slotList = GamePrefs.GetSlotList ().FindAll (slot => slot.Enabled);
				} else {
					_slotList = GamePrefs.GetSlotList ().FindAll (slot => !slot.IsEnabled);
				}
			}
			return _slotList;
		} 
		set {
			// The assigned list replaces the whole stored "slotList". The cached field is then
			// rebuilt from prefs with the current mode's filter.
			GamePrefs.Add ("slotList", value);
			if(this.IsRealMode)
			{
				_slotList = GamePrefs.GetSlotList().FindAll(slot => slot.Enabled);
			}
			else 
			{
				_slotList = GamePrefs.GetSlotList().FindAll(slot => !slot.IsEnabled);
			}
		}
	}

	public string DeviceIdentifier
    {
        get
        {
            // Resolution order is memory, then prefs, then a freshly generated device id with
            // hyphens removed and lower-cased. That id is saved so later launches reuse it.
            if (String.IsNullOrEmpty(_DeviceIdentifier))
            {
                _DeviceIdentifier = GamePrefs.GetString("UniqueDeviceIdentifier");
				if (string.IsNullOrEmpty(_DeviceIdentifier))
				{
					_DeviceIdentifier = PhoneUtils.GetDeviceUniqueIdentifier().Replace("-", String.Empty).ToLower();

					GamePrefs.Add("UniqueDeviceIdentifier", _DeviceIdentifier);
				}
            }
            LogUtil.D("Unique device identifier => " + _DeviceIdentifier);
            return _DeviceIdentifier;
        }

        set
        {
            // Assigning changes only the in-memory value; the stored "UniqueDeviceIdentifier"
            // stays as it was.
            _DeviceIdentifier = value;
        }
    }

    /// <summary>
    /// The Get property notifications ID and store.
    /// </summary>
    /// <value>The tapped local notification I.</value>
    public int TappedLocalNotificationID
    {
        get
        {
            return PlayerPrefs.GetInt("tappedLocalNotificationID", 0);
        }
        set
        {
            // PlayerPrefs.Save writes the value to disk at once instead of waiting for the app to
            // quit.
            PlayerPrefs.SetInt("tappedLocalNotificationID", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The Get property notifications SysName and store.
    /// </summary>
    /// <value>The tapped local notification sys name.</value>
    public string TappedLocalNotificationSysName
    {
        get
        {
            return PlayerPrefs.GetString("tappedLocalNotificationSysName", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("tappedLocalNotificationSysName", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Is slot has portrait demo mode
    /// </summary>
    public bool UsePortraitDemo { get { return SlotVariables.PortraitDemo; } }

    public bool IsRealMode
    { 
        get { return _isRealMode; }

        set { _isRealMode = value; }
    }

    public bool IsOfflineMode
    {
        get { return _isOfflineMode; }

        set { _isOfflineMode = value; }
    }

	/// <summary>
	/// Состояние обновления Referrer.
	/// </summary>
	public bool IsReferrerUpdated
	{
		get { return GamePrefs.GetBool("ChangeReferrer"); }
		set { GamePrefs.Add("ChangeReferrer", value); }
	}

	/// <summary>
	/// Состояние обновления ID трактуры.
	/// </summary>
	public bool IsTrIdUpdated
	{
		get { return GamePrefs.GetBool("ChangeTransactionId"); }
		set { GamePrefs.Add("ChangeTransactionId", value); }
	}
	
	// show popup redownload after closing app or not
	public bool IsShowReDownloadPopup
    {
        get { return GamePrefs.GetBool("ShowReDownloadPopup", true); }
        set { GamePrefs.Add("ShowReDownloadPopup", value); }
    }

	// load current position or not when open app
	public bool IsLoadGeoPositionEnabled
	{
		get { return GamePrefs.GetBool("LoadGeoPositionEnabled", true); }
		set { GamePrefs.Add("LoadGeoPositionEnabled", value); }
	}

    // Download URL for re-download
    public string ReDownloadUrl
    {
        get { return GamePrefs.GetString("ReDownloadUrl"); }
        set { GamePrefs.Add("ReDownloadUrl", value); }
    }

	// short term letters enabled or not
	public bool AutoTermsEnabled
	{
		get { return GamePrefs.GetBool("AutoTermsEnabled", true); }
		set { GamePrefs.Add("AutoTermsEnabled", value); }
	}

	// версия текстов по UA в соглашении с бездепами при регистрации
	public string TermsVersion
	{
		get { return GamePrefs.GetString("TermsVersion", "1.0.0"); }
		set { GamePrefs.Add("TermsVersion", value); }
	}

    // OneSignal push key
    public string OSAppKey
    {
        get { return GamePrefs.GetString("OSAppKey", string.Empty); }
        set { GamePrefs.Add("OSAppKey", value); }
    }

    // Facebook app ID
    public string FbID
    {
        get { return GamePrefs.GetString("FBAppID", string.Empty); }
        set { GamePrefs.Add("FBAppID", value); }
    }

	// Default cost of bet
	public double DefaultBet
    {
        // Fallback order: offline or demo uses the stored default or 1. Fun mode uses its own
        // stored default or 1 USD / 10 RUB. Real mode uses the stored default, then
        // RemoteDefaultBet if nonzero, then 0.01 USD / 5 RUB. A stored value of 0 always counts as
        // unset.
        get
        {
            if (this.IsOfflineMode || !this.IsRealMode)
                return _defaultBet == 0 ? 1 : _defaultBet;
            
            if (this.IsFun)
            {
                return _defaultFunBet == 0 ? (this.IsUSD ? 1 : 10) : _defaultFunBet;
            }
            else
            {
                if (RemoteDefaultBet != 0)
                {
                    return _defaultBet == 0 ? RemoteDefaultBet : _defaultBet;
                }
                return _defaultBet == 0 ? (this.IsUSD ? 0.01 : 5) : _defaultBet;
            }
        }

        // The setter picks its field by IsFun alone, whatever the offline or demo state.
        set { if (this.IsFun) { _defaultFunBet = value; } else { _defaultBet = value; } }
    }
    
    // List possible bets
    public List<double> Bets
    {
		get
		{
			// Offline and demo modes always use the demo bet list. Real mode uses RemoteBets when
			// it has entries, otherwise the list for the current currency.
			if(this.IsOfflineMode || !this.IsRealMode)
			{
				return Constants.DemoBets;
			}

			List<double> defaultBets = this.IsUSD ? Constants.UsdBets : Constants.RubBets;

            if (RemoteBets == null || RemoteBets.Count == 0)
                return defaultBets;

            return RemoteBets;
		}
    }

    // Saved card numbers for rebill
    public List<string> RebillCards
    {
        // Throws if the cashier settings are not loaded or have no "cc" entry.
        get { return CashierSettingsDictionary["cc"].RebillNumbers; }
    }

	private int SavedCurrentLevel
    {
        get { return GamePrefs.GetInt("SavedCurrentLevel", 1); }
        set { GamePrefs.Add("SavedCurrentLevel", value); }
    }

	public int CurrentLevel
    {
		// Maps the stored score to a 1-based level using the DemoLevels thresholds and keeps
		// SavedCurrentLevel in step. With thresholds {0, 100, 250}, a score of 120 falls in [100,
		// 250) and gives level 2. Any score still unmatched when the last index is reached gives
		// DemoLevels.Length, here 3. Only an empty DemoLevels makes it return 0.
		get 
		{
			int currentScore = GamePrefs.GetInt("CurrentLevel", 0);
			// A score of zero resets the saved level to 1 before the lookup.
			if (currentScore == 0)
			{
				this.SavedCurrentLevel = 1;
			}

			int len = Constants.DemoLevels.Length;
			for (int i = 0; i < len; i++)
			{
				if (i != len - 1)
				{
					if (currentScore >= Constants.DemoLevels [i] && currentScore < Constants.DemoLevels [i + 1]) {
						int level = i + 1;                      
						if(level != this.SavedCurrentLevel)
						{							
							this.SavedCurrentLevel = level;
						}
						return level;
					}
				}
				else
				{
					return Constants.DemoLevels.Length;
				}
			}

			return 0;
		}
        // The setter adds value to the score stored under "CurrentLevel" rather than replacing it,
        // so pass the points gained, not a level. For example, a stored 40 and a set of 25 leave
        // 65.
        set
        {
			int currentScore = GamePrefs.GetInt("CurrentLevel", 0);

            GamePrefs.Add("CurrentLevel", currentScore + value);
        }
    }

    // Next level score
	public int NextScore {
		// Returns the threshold of the next level. As a side effect it sets PrevScore to the
		// threshold of the current one: with {0, 100, 250} and a score of 120 it returns 250 and
		// sets PrevScore to 100. It returns -1 once no higher threshold matches.
		get
		{
			int currentScore = GamePrefs.GetInt("CurrentLevel", 0);
			int len = Constants.DemoLevels.Length;
			for (int i = 0; i < len; i++)
			{
				if (i != len - 1)
				{
					if (currentScore >= Constants.DemoLevels[i] && currentScore < Constants.DemoLevels[i + 1])
					{
						this.PrevScore = Constants.DemoLevels[i];
						return Constants.DemoLevels[i + 1];
					}
				}
				else
				{
					return -1;
				}
			}

			return -1;
		}
	}

    // User balance
    public double Balance
    {
        get
        {
            if (this.IsOfflineMode)
            {
                // The offline balance lives only in prefs and starts at 1000 when nothing was
                // saved.
                return GamePrefs.GetDouble("OfflineBalance", 1000);
            }

            if (UserData == null || UserData.Account == null)
                return 0;

            return this.IsRealMode ? PrepareBalance(UserData.Account.Balance) : this.FunBalance;
        }
        // The setter stores the raw value and only the getter applies PrepareBalance, so reading
        // back may differ from what was written.
        set
        {
            if (this.IsOfflineMode)
            {
                GamePrefs.Add("OfflineBalance", value);
            }
            else if (UserData != null && UserData.Account != null)
            {
                if (this.IsRealMode)
                {
                    UserData.Account.Balance = value;
                }
                else
                {
                    UserData.Account.FunBalance = value;
                }
            }
        }
    }

    // Fun balance
    public double FunBalance { get { return UserData == null || UserData.Account == null ? 0 : this.PrepareBalance(UserData.Account.FunBalance); } }

    /// <summary>
    /// USD balances keep their cents and are clamped at zero. RUB balances are rounded down to
    /// whole units, so 12.7 becomes 12 and -0.5 becomes -1.
    /// </summary>
    private double PrepareBalance(double balance)
    {
        if (this.IsUSD)
        {
            return balance <= 0 ? 0 : balance;
        }

        return System.Math.Floor(balance);
    }

    public bool ShowRegisterPopup
    {
        get
        {
            return UserData == null ||
                    UserData.Profile == null ||
                    UserData.Profile.UserContact == null ||
                    String.IsNullOrEmpty(UserData.Profile.UserContact.Email);
        }
    }

    public string[] Mobiles { get { return _mobilesList.ToArray(); } }

    public bool HasMobile(string mobile)
    {
        return _mobilesList.Contains(mobile);
    }

    public void AddMobile(string mobile)
    {
        // The number is shortened before the duplicate check, so HasMobile matches only numbers in
        // their shortened form. An empty result is not added.
        mobile = StringUtil.ShortMobile(mobile);
        if (!String.IsNullOrEmpty(mobile) && !HasMobile(mobile))
        {
            _mobilesList.Add(mobile);
        }
    }

    public string Login
    {
        get
        {
            // Login and Profile expect UserData and its Profile to be loaded already.
            var profile = UserData.Profile;
            if (profile.UserContact != null && !String.IsNullOrEmpty(profile.UserContact.Email))
                return profile.UserContact.Email;
            return profile.FakeName;
        }
    }

    public Server.Response.User.UserProfile Profile
    {
        get { return UserData.Profile; }
    }

    public long NextDemoCumulativeBonusTime
    {
        get { return GamePrefs.GetLong("demoCumulativeBonusTime", 0); }
        set { GamePrefs.Add("demoCumulativeBonusTime", value); }
    }
    // Пороговая сумма для показа Спин окна (DemoShop)
    public double DemoBankruptMoney
    {
        // Threshold in the current currency: 100 for USD, 2000 for RUB.
        get { return this.IsUSD ? 100 : 2000; }
    }

	// Музыка Вкл/Откл
    public bool IsPlayMusic
    {
        get { return GamePrefs.GetBool("isPlayMusic", true); }
        set { GamePrefs.Add("isPlayMusic", value); }
    }

    // Звуки Вкл/Откл
	public bool IsPlaySound
    {
        get { return GamePrefs.GetBool("isPlaySound", true); }
        set { GamePrefs.Add("isPlaySound", value); }
    }

    // Звуки Вкл/Откл (музыка или звуки)
    public bool IsSoundEnabled
    { 
        get { return IsPlayMusic || IsPlaySound; }
    }

    // Оповещения Вкл/Откл
    public bool IsShowNotification
    {
        get { return GamePrefs.GetBool("isShowNotification", true); }
        set
        {
            GamePrefs.Add("isShowNotification", value);
            // Turning notifications off also removes every scheduled notification.
            if (!value)
            {
                NotificationCenter.Instance.RemoveAllNotification();
            }
        }
    }

    // Условия получены
    public bool IsApplyEula
    {
        get { return GamePrefs.GetBool("isApplyEula", false); }
        set { GamePrefs.Add("isApplyEula", value); }
    }

	// сохранённые ранее выбранные карты в кошельке
	public string CashedCardsList {
		get { return GamePrefs.GetString ("CashedCardsList"); }
		set { GamePrefs.Add ("CashedCardsList", value); }
	}

	// сохранённые ранее выбранные номера телефонов в кошельке
	public string CashedPhoneNumbersList {
		get { return GamePrefs.GetString ("CashedPhoneNumbersList"); }
		set { GamePrefs.Add ("CashedPhoneNumbersList", value); }
	}

    // Date of the last billing
    public long LastBillingDate
    {
        get { return GamePrefs.GetLong("lastBillingDate", 0); }
        set { GamePrefs.Add("lastBillingDate", value); }
    }

    // Is user registered
    public bool IsRegistered
    {
        get { return GamePrefs.GetBool("registered", false); }
        set { GamePrefs.Add("registered", value); }
    }

    // Was notification setting changed
    public bool IsNotificationSettingChanged
    {
        get { return GamePrefs.GetBool("IsNotificationSettingChanged", false); }
        set { GamePrefs.Add("IsNotificationSettingChanged", value); }
    }

    // Are notifications applied
    public bool IsApplyNotification
    {
        get { return GamePrefs.GetBool("IsApplyNotification", false); }
        set { GamePrefs.Add("IsApplyNotification", value); }
    }

    // Is agreement accepted
    public bool IsAcceptAgreement
    {
        get { return GamePrefs.GetBool("isAcceptAgreement", false); }
        set { GamePrefs.Add("isAcceptAgreement", value); }
    }

    // Selected cash out item
    public int CashOutSelectedItem
    {
        get { return GamePrefs.GetInt("CashOutSelected", 0); }
        set { GamePrefs.Add("CashOutSelected", value); }
    }

    // Is cash in deposit
    public bool IsCashInDep
    {
        get { return GamePrefs.GetBool("IsCashInDep", false); }
        set { GamePrefs.Add("IsCashInDep", value); }
    }

    public string[] GetSortedCountryList()
    {
        List<string> countryList = new List<string>();

        var countryDictionary = this.GetCountryList().OrderBy(pair => pair.Value);

        foreach (KeyValuePair<string, string> pair in countryDictionary)
        {
            countryList.Add(pair.Value);
        }

        return countryList.ToArray();
    }

    // Список стран: полное имя ,код из двух букв
    public Dictionary<string, string> GetCountryList()
    {
        return Constants.CountriesArray;
    }

    // По полному имени страны получаем код из двух букв
    public string GetCountryCode(string countryName)
    {
        string countryCode = string.Empty;
        // If several entries share the name, the last key found wins. An unknown name gives an
        // empty string.
        foreach (var item in from entry in this.GetCountryList() where entry.Value == countryName select entry.Key)
        {
            countryCode = item;
        }

        return countryCode;
    }

    // Получаем код страны из двух букв и узнаем телефонный код этой страны
    public string GetCountryPhoneCode(string countryName)
    {
        string phoneCode = string.Empty;

        // Resolves the two-letter code first, so an unknown country gives an empty string.
        foreach (
            var item in
                from entry in Constants.PhoneCodeByCountryCode where entry.Key == this.GetCountryCode(countryName) select entry.Value)
        {
            phoneCode = item;
        }

        return phoneCode;
    }

    public string GetDefaultCountry()
    {
        // Throws KeyNotFoundException if the country list has no "RU" entry.
        return this.GetCountryList()["RU"];
    }

    public string GetCountryByIndex(int index)
    {
        // Indexes the name-sorted list, not the dictionary order. An index out of range throws.
        return this.GetSortedCountryList()[index];
    }

    public AsyncOperation LoadScene(string scene = null)
    {
        return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene == null ? this.NextScene : scene);
    }

    /// <summary>
    /// Загружает слот с сервера и сохраняет в дирректорию(относительно платформы)
    /// </summary>
    /// <param name="SlotInfo"></param>
    /// <param name="onFinishListener"></param>
    /// <param name="onErrorRequestListener"></param>
    /// <param name="onErrorListener"></param>
    /// <param name="onTimeOutListener"></param>
    /// <param name="progressListener"></param>
    public void DownloadSlots(SlotInfo SlotInfo,
        BaseResponseHandler.OnSuccessRequestUrlDelegate onFinishListener,
        BaseResponseHandler.OnErrorRequestDelegate onErrorRequestListener,
        BaseResponseHandler.OnErrorDelegate onErrorListener,
        BaseResponseHandler.OnConnectionTimedOutDelegate onTimeOutListener,
        OnDownloadProgressDelegate progressListener)
    {
        // Marks the slot as started before the request. Only the success callback marks it
        // finished, so after an error or timeout it stays started and unfinished. Every listener
        // may be null.
        SetSlotInfoState(SlotInfo.Id, true, false);

        ServerHelper.Download(SlotInfo.URL.AbsoluteUri,
            (response, url) =>
            {
                SetSlotInfoState(SlotInfo.Id, true, true);

                if (onFinishListener != null)
                    onFinishListener(response, url);
            },
            (e) =>
            {
                if (onErrorRequestListener != null)
                    onErrorRequestListener(e);
            },
            (e) =>
            {
                if (onErrorListener != null)
                    onErrorListener(e);
            },
            () =>
            {
                if (onTimeOutListener != null)
                    onTimeOutListener();
            },
            (req, downloaded, length) =>
            {
                if (progressListener != null)
                    progressListener(req, downloaded, length);
            });
    }

    /// <summary>
    /// Установка статуса загрузки слота.
    /// </summary>
    /// <param name="slotId"></param>
    /// <param name="isStartDownLoad"></param>
    /// <param name="isFinishDownload"></param>
    private void SetSlotInfoState(string slotId, bool isStartDownLoad, bool isFinishDownload)
    {
        // Rebuilds and reassigns the list so the download flags are written to prefs. "fruit"
        // never gets its flags changed, and a null or empty list assigns an empty one.
        var slotInfoList = new List<SlotInfo>();

        List<SlotInfo> listFromPref = GamePrefs.GetSlotList();

        if (listFromPref != null && listFromPref.Count > 0)
        {
            foreach (var item in listFromPref)
            {
                if (item.Id.Equals(slotId) && !item.Id.Equals("fruit"))
                {
                    item.IsStartDownload = isStartDownLoad;
                    item.IsFinishDownload = isFinishDownload;
                }

                slotInfoList.Add(item);
            }
        }

        Instance.SlotList = slotInfoList;
    }

    public string GenerateSessionKey()
    {
        // Takes 16 bytes from the cryptographic random generator; the result also becomes the
        // current SessionKey.
        byte[] bSessionKey = new byte[16];
        using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            rng.GetBytes(bSessionKey);
        }
        this.SessionKey = StringUtil.BytesToString(bSessionKey);
        return this.SessionKey;
    }

    /// <summary>
    /// Сохранение в сесии даных заполненых пользователем.
    /// </summary>
    /// <param name="info">Personal info data.</param>
    public void FillPersonalData(UserPersonalInfo info)
    {
        LastName = info.LastName;
        FirstName = info.FirstName;
        MiddleName = info.MiddleName;
        // Int32.Parse throws on an empty or non-numeric Sex, and DateTime.Parse below throws on a
        // non-empty date it cannot read in the current culture. Only a null Sex and a null or
        // empty BirthDate fall back.
        Sex = info.Sex != null ? Int32.Parse(info.Sex) : 0;
        BirthDate = String.IsNullOrEmpty(info.BirthDate) ? (DateTime?) null : DateTime.Parse(info.BirthDate);
        Country = info.Country;
        City = info.City;
        Address = info.Address;
        ZipCode = info.ZipCode;
        Mobile = info.Mobile;
        GoodTime = !String.IsNullOrEmpty(info.GoodTime) ? info.GoodTime : string.Empty;
    }

	/// <summary>
	/// Сохраняет баланс после реквеста
	/// </summary>
	public void ClearTempBalance()
	{
		// Snapshots the prepared Balance, so a RUB value is already rounded down.
		this.TempUserBalance = this.Balance;
	}

    public void UnloadBundle()
    {
        if (this.Bundle != null)
        {
            // Unload(true) also destroys objects already loaded from the bundle, so nothing from
            // it may still be in use.
            this.Bundle.Unload(true);
            this.Bundle = null;
        }
    }

    /// <summary>
    /// Сохраняет данные о полученном бонусе 
    /// </summary>
    /// <param name="bonusData"></param>
    public void UpdateBonusData(BaseBonusData bonusData)
    {
        if (bonusData != null && UserData != null)
        {
            // UserData.Bonus must already exist; only CurrentBonus is created here when missing.
            if (UserData.Bonus.CurrentBonus == null)
            {
                UserData.Bonus.CurrentBonus = new Server.Response.User.Bonus();
            }

            UserData.Bonus.CurrentBonus.SysName = bonusData.SysName;
            UserData.Bonus.CurrentBonus.Name = bonusData.Title;
            UserData.Bonus.CurrentBonus.Sum = bonusData.Sum;
            UserData.Bonus.CurrentBonus.Progress = bonusData.Progress;
            UserData.Bonus.Count = bonusData.Count;
        }
    }

    // Обновление данных по уровню юзера
    public void UpdateLevelData(LevelData levelData)
    {
        if (levelData != null && UserData != null)
        {
            // Level fields are copied only when the level number changes, which also raises
            // IsLevelChanged, while Exp is updated every time. Points takes the new level's
            // MinExp.
            if (UserData.Level.LevelNumber != levelData.CurrentLevel.LevelNumber ) {
                IsLevelChanged = true;
                UserData.Level.LevelNumber = levelData.CurrentLevel.LevelNumber;
                UserData.Level.Name = levelData.CurrentLevel.Name;
                UserData.Level.SysName = levelData.CurrentLevel.SysName;
                UserData.Level.Points = levelData.CurrentLevel.MinExp;
                UserData.Level.MaxPoints = levelData.CurrentLevel.MaxExp;
                UserData.Level.MaxBet = levelData.CurrentLevel.MaxBet;
                UserData.Level.Bonus = levelData.CurrentLevel.Bonus;
            }
            UserData.Level.Exp = levelData.Exp;
        }
    }

    #region Слоты

    private string getSlotStateKey(string id)
    {
        return string.Format("slotState-{0}", id);
    }

    public void SetSlotState(string id, SlotStateInfo slotState)
    {
        GamePrefs.Add(getSlotStateKey(id), slotState);
    }

    public SlotStateInfo GetSlotState(string id)
    {
        return GamePrefs.Get<SlotStateInfo>(getSlotStateKey(id), null, true);
    }

    public bool IsSlotDownloaded(string id)
    {
		// The offline slot is "fruit" in real mode and comes from SlotVariables in demo mode. It,
		// and any id containing "-fun", counts as downloaded without a file.
		string offlineSlot = this.IsRealMode ? "fruit" : this.SlotVariables.OfflineSlotId; //узнаём идентификатор оффлайн слота
		if (id.Equals (offlineSlot) || id.Contains ("-fun")) {
			return true; // фан или оффлайн слот не требуют скачивания файлов
		}

        // Other slots count as not downloaded until SetSlotsDownloadedState or
        // SetSlotDownloadedState has recorded them.
        return GetSlotDownloadedState(id);
    }

    public void UpdateSlotVersion(string slotId)
    {
        List<SlotInfo> slotListFromPrefs = GamePrefs.GetSlotList();
        foreach (SlotInfo item in slotListFromPrefs)
        {
            if (item.Id.Equals(slotId) && item.Version != item.NewVersion)
            {
                item.Version = item.NewVersion;
                item.UpdateSlot = false;
            }
        }
        Instance.SlotList = slotListFromPrefs;
    }

    /// <summary>
    /// Проверка загруженности слотов.
    /// </summary>
    public void SetSlotsDownloadedState()
    {
        foreach (SlotInfo item in Instance.SlotList)
        {
            // A slot counts as downloaded when "<documents path>/<id>.bundle" exists.
            string path = string.Format("{0}/{1}.bundle", PhoneUtils.GetPhoneDocumentsPath(), item.Id);
            bool isFileExists = false;
            if (System.IO.File.Exists(path))
            {
                isFileExists = true;
            }
            SetSlotDownloadedState(item.Id, isFileExists);
        }
    }

    Dictionary<string, bool> SlotDownloadedList = new Dictionary<string, bool>();

    public void SetSlotDownloadedState(string slotId, bool state)
    {
        if (SlotDownloadedList.ContainsKey(slotId))
            SlotDownloadedList[slotId] = state;
        else
            SlotDownloadedList.Add(slotId, state);
    }

    public bool GetSlotDownloadedState(string slotId)
    {
        return SlotDownloadedList.ContainsKey(slotId) ? SlotDownloadedList[slotId] : false;
    }

    public void ClearIsAutoPlayWasStopped()
    {
		IsAutoplayWasStopped = false;
    }
    #endregion

    [CanBeNull]
    public SlotVariables SlotVariables {
        get
        {            
            // Loaded once from the "variables" file and cached, and it can be null. Demo-mode
            // members such as IsSlotDownloaded and UsePortraitDemo dereference it, so the file
            // must be readable there.
            if(_slotVariables == null)
            {                
                this._slotVariables = JsonUtil.DeserializeFromFile<SlotVariables>("variables");                
            }
            
            return this._slotVariables;
        }
    }

	#region Scene info methods

	/// <summary>
	/// Возвращает имя активной сцены в Unity.
	/// </summary>
	/// <value>The name of the active scene.</value>
	public string ActiveScene
	{
		get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
	}

	/// <summary>
	/// Проверка на загруженность сцены со слотом.
	/// </summary>
	public bool IsSlotMenuScene
	{
		// Upper-casing both sides makes the prefix match case-insensitive.
		get	{ return ActiveScene.ToUpper().StartsWith(@"SlotMenu".ToUpper(), StringComparison.Ordinal); }
	}

	/// <summary>
	/// Проверка на загруженность сцены с ГеймХоллом.
	/// </summary>
	public bool IsGamehallScene
	{
		get { return ActiveScene.ToUpper().StartsWith(@"Gamehall".ToUpper(), StringComparison.Ordinal); }
	}

	#endregion

	#region Livetex integrate data

	public long LivetexLastMessageID
	{
		get { return GamePrefs.GetLong("livetexLastMessageID", 0); }
		set 
		{ 	
			// Keeps the stored id from moving backwards when older messages are saved after newer
			// ones.
			if(value > GamePrefs.GetLong("livetexLastMessageID", 0))
			{
				GamePrefs.Add("livetexLastMessageID", value);
			}
		}
	}

	public Dictionary<long, LivetexMessageInfo> LivetexMessageInfoList
	{
		get { return GamePrefs.Get<Dictionary<long, LivetexMessageInfo>>("livetexMessages", null, true); }
		set { GamePrefs.Add("livetexMessages", value); }
	}

	public void SaveLivetexMessage(long timestamp, string messageType, string state, string messageText, int direction, long id)
	{
		LivetexMessageInfo messageInfo = new LivetexMessageInfo();
		messageInfo.Timestamp = timestamp;
		messageInfo.MessageType = messageType;
		messageInfo.State = state;
		messageInfo.ID = id;
		if(String.IsNullOrEmpty(messageText))
		{
			messageInfo.MessageText = String.Empty;
		}
		else 
		{
			messageInfo.MessageText = messageText;
		}
		messageInfo.Direction = direction;

		Dictionary<long, LivetexMessageInfo> listMessages = Instance.LivetexMessageInfoList;

		if(listMessages == null)
		{
			listMessages = new Dictionary<long, LivetexMessageInfo>();
		}

		// A message whose ID is already stored is ignored and does not touch LivetexLastMessageID.
		// The whole dictionary is read from prefs and written back on every call.
		if(!listMessages.ContainsKey(messageInfo.ID))
		{
			listMessages.Add(messageInfo.ID, messageInfo);
			this.LivetexLastMessageID = id;
		}

		Instance.LivetexMessageInfoList = listMessages;
	}

	public bool IsShowNewLivetexMessageButton = false;

	public List<long> LivetexLocalMessagesId;

	#endregion

	#region Online chat states

	public bool IsCheckOnlineChat
	{
		get { return GamePrefs.GetBool("OnlineChatState", false); }
		set { GamePrefs.Add("OnlineChatState", value); }
	}

	#endregion

	// Проверяем было ли подключено интернет перед запуском Геймхолла
	public bool IsRequestSended = false;

	//Session requested for agreement 
	public bool SessionAcceptAgreement;

	public String SlotIconSortingLayerName()
	{
		string offlineSlot = this.IsRealMode ? "fruit" : this.SlotVariables.OfflineSlotId;

		// Only a last sorting layer named "Weather" changes the result. The selected offline slot
		// and every other layer give "SlotReels".
		string lastElement = SortingLayer.layers [(SortingLayer.layers.Length) - 1].name;
		if (DalveRa.GamePrefs.GetString ("selectedSlot").Equals (offlineSlot)) {
			return "SlotReels";
		}
		switch (lastElement) {
		case "Sparks":
			return "SlotReels";
		case "Weather":
			return "SlotForegroundAnimation";
		default:
			return "SlotReels";
		}
	}
}
