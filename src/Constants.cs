/*
 * Holds the program's shared fixed values: string names for settings, scenes, popups, bonuses and
 * UI labels, plus lookup tables for countries, dialing codes and phone layouts. It also holds
 * validation regular expressions, bet and level tables, and user-facing texts read from
 * Localization. Every member is const or static, so all readers share one copy and no component
 * instance is involved. Static fields are initialized in textual order when the type is first
 * initialized, which runs every Localization.Get call and builds the URL strings from
 * DomainConstants.F_URL at that moment. Reload later reassigns most localized texts and four of
 * the URLs, so it has to run after a language or domain change for those fields to follow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but declares no instance members or Unity message methods, so it is
/// used through the type name only. C# copies const values into the reading code at compile time,
/// so reading only consts never runs the static initializer; that runs no later than the first
/// access to a static field or to Reload.
/// </summary>
public class Constants : MonoBehaviour
{
	
	#region Constanse
	
	#region Store
	public const string IOS = "ios";
	public const string Android = "android";
	public const string WinPhone = "wp";
	#endregion
	
	public const string PopupPanelName = "PopupPanel";
	public const string PercentSymbol = "%";
	
	// Notification
	public const string TappedLocalNotificationID = "tappedLocalNotificationID";
	public const string TappedLocalNotificationSysName = "tappedLocalNotificationSysName";
	
	// AdsScene
	public const string IOSAdsID = "YOUR_IOS_ADS_GAME_ID";
	public const string AndroidAdsID = "YOUR_ANDROID_ADS_GAME_ID";
	public const int SpinsCountBetweenAd = 50;
	
	public const int BakruptSpinsTryCount = 2;

	public const string SettingsDefaultSlot = "fruit";
	public const string DemoScenePostfix = "-fun";
	#region Settings constanse

	public const string SettingsIMEI = "imei";
	public const string SettingsRegistered = "registered";
	public const string SettingsGoogleReferrer = "googleReferrer";
	public const string SettingsGoogleReferrerTr = "googleReferrerTr";
	public const string SettingsRealTransactionId = "realTransactionId";
	public const string SettingsSelectedSlot = "selectedSlot";
	public const string SettingsSelectedSlotIndex = "selectedSlotIndex";
	public const string SettingsSelectedSlotId = "selectedSlotId";
	public const string SettingsMusic = "isPlayMusic";
	public const string SettingsSound = "isPlaySound";
	public const string SettingsNotification = "isShowNotification";
	public const string SettingsApplyEula = "isApplyEula";
	public const string SettingsCashedCardsList = "CashedCardsList";
	public const string SettingsCashedPhoneNumbersList = "CashedPhoneNumbersList";
	public const string SettingsBuildVersion = "buildVersion";
	public const string SettingsFirstRegistration = "firstRegistration";
	
	public const string SettingsDefaultLayersName = "2D GUI";

	public const string SettingsCredentialFastKey = "credential";
	/// <summary>
	/// The text does not follow the field names: SettingsCredentialLogin holds "credentialUdid" and
	/// SettingsCredentialEmail holds "credentialLogin", so searching the code for the text
	/// "credentialLogin" leads to the Email field, not the Login one.
	/// </summary>
	public const string SettingsCredentialLogin = "credentialUdid";
	public const string SettingsCredentialEmail = "credentialLogin";
	public const string SettingsCredentialPassword = "credentialPassword";

	public const string SettingsIsNotificationSettingChanged = "IsNotificationSettingChanged";
	public const string SettingsIsApplyNotification = "IsApplyNotification";
	public const int SettingsEnableNotificationPopupInterval = 7;
	public const int SettingsAdSlotInterval = 5;
	
	public const string SettingsSlotList = "slotList";
	
	public const string IsOpenStatusesPopup = "isOpenStatusesPopup";

	public const string SettingsUIRoot2D = "UI Root (2D)";
	/// <summary>
	/// The slot menu and game hall names come in pairs, the Demo value being the base text with
	/// "Demo" appended; SlotMenuLoader spells Menu with a capital M while Slotmenu does not, and
	/// string comparison with == is case-sensitive.
	/// </summary>
	public const string SettingsSplashScreenScene = "SplashScreen";
	public const string SettingsSlotMenuScene = "Slotmenu";
	public const string SettingsDemoSlotMenuScene = "SlotmenuDemo";
	public const string SettingsSlotMenuLoader = "SlotMenuLoader";
	public const string SettingsGamehallScene = "Gamehall";
	public const string SettingsDemoGamehallScene = "GamehallDemo";
	
	public const int SettingsSlotListLimit = 3;
	
	public const string SettingsSocialBotAvatar = "system";
	public const float SettingsMaxFillCoinsTime = 0.5f;
	public const float SettingsAutoPlayWaitTime = 0.5f;
	
	public const string SettingsAcceptAgreement = "isAcceptAgreement";
	
	public const string SettingsActiveTab = "SettingsActiveTab";
	
	/// <summary>
	/// In .NET custom date formats dd is the two-digit day, MM the two-digit month (lowercase mm
	/// would mean minutes) and yyyy the year. The display format is day.month.year and the server
	/// format year-month-day, so text written with one cannot be parsed with the other. Neither
	/// format uses the culture-dependent '/' or ':' separators, so '.' and '-' come out literally
	/// in any culture.
	/// </summary>
	public const string SettingsDateFormat = "dd.MM.yyyy";
	public const string SettingsServerDateFormat = "yyyy-MM-dd";
	
	public const string SettingsCashierEnabled = "CashierEnabled";
	public const string SettingsIsOfflineMode = "IsOfflineMode";
	public const string SettingsLoadGeoPositionEnabled = "LoadGeoPositionEnabled";
	public const string SettingsAutoTermsEnabled = "AutoTermsEnabled";

	public const string SettingsTermsVersion = "TermsVersion";

	public const string SettingsShowReDownloadPopup = "ShowReDownloadPopup";
	public const string SettingsChangeReferrer = "ChangeReferrer";
	public const string SettingsChangeTransactionId = "ChangeTransactionId";
	public const string SettingsReDownloadUrl = "ReDownloadUrl";
	public const string SettingsCurrentLevel = "CurrentLevel";
	public const string SettingsSavedCurrentLevel = "SavedCurrentLevel";
	public const string SettingsDeviceIdentifier = "UniqueDeviceIdentifier";
	
	public const string SettingsAppLanguage = "AppLanguage";
	public const string SettingsAppLanguageShort = "AppLanguageShort";
	
	public const string SettingsServerTimestamp = "ServerTimestamp";
	
	public const string SettingsLastBillingDate = "lastBillingDate";
	
	public const int SettingsMinBet = 1;
	
	public const string CashOutSelected = "CashOutSelected";
	
	public const string IsCashInDep = "IsCashInDep";
	/// <summary>
	/// DepositEncodedAction is the percent-encoded form of DepositAction, 2B being the hex code of
	/// '+'. Form decoding of a URL query turns a raw '+' into a space, so only the encoded text
	/// keeps the plus sign inside a query.
	/// </summary>
	public const string DepositAction = "+";
	public const string DepositEncodedAction = "%2B";
	public const string OfflineBalance = "OfflineBalance";

	public const string SavedDomains = "SavedDomains";
	public const string LastSelectedDomain = "LastDomain";
	
	public const string SavedStaticDomains = "SavedStaticDomains";
	public const string LastSelectedStaticDomain = "LastStaticDomain";
	
	public const string VulkanPartnerRefferer = "vulkanpartner__";

#endregion Settings constanse

	public const string SettingsOSAppKey = "OSAppKey";
	public const string FBAppID = "FBAppID";

	#region Popups constanse

	/// <summary>
	/// Several popups come as a base name plus a variant with "Demo" appended (Bankrupt,
	/// LostConnection, Logout, DownloadSlot, NewLevel), and Bankrupt also has a "DemoWP" variant;
	/// each variant is a separate string that equals its base only up to the suffix.
	/// </summary>
	public const string SystemPopup = "SystemPreloader";
	public const string BankruptPopup = "Bankrupt";
	public const string BankruptPopupDemo = "BankruptDemo";
	public const string BankruptPopupDemoWP = "BankruptDemoWP";
	public const string NotEnoughMoneyPopup = "NotEnoughMoney";
	public const string WelcomePopup = "Welcome";
	public const string FirstWelcomePopup = "FirstWelcome";
	public const string StatusShortInfoPopup = "StatusShortInfo";
	public const string StatusFullInfoPopup = "StatusFullInfo";
	public const string LostConnectionPopup = "LostConnection";
	public const string LostConnectionPopupDemo = "LostConnectionDemo";
	public const string FirstRegisterWelcomePopup = "FirstRegisterWelcome";
	public const string LogoutPopup = "Logout";
	public const string LogoutPopupDemo = "LogoutDemo";
	public const string SettingPopup = "Setting";
	public const string CashboxPopup = "CashboxPopup";
	public const string ServerErrorPopup = "ServerError";
	public const string DownloadSlotPopup = "DownloadSlot";
	public const string DownloadSlotPopupDemo = "DownloadSlotDemo";
	public const string EnableNotificationPopup = "EnableNotification";
	public const string EnablePhoneNotificationPopup = "EnablePhoneNotification";
	public const string TurnOnNotificationsPopup = "TurnOnNotificationsPopup";
	public const string RestorePasswordPopup = "PasswordRestorePopup";
	public const string RegistrationPopup = "RegistrationPopup";
	public const string BonusListPopup = "BonusListPopup";
	public const string NewLevelPopup = "NewLevel";
	public const string NewLevelDemoPopup = "NewLevelDemo";
	public const string GetBonusPopup = "GetBonusPopup";
	public const string DemoCashierPopup = "DemoCashier";
	public const string SupportPopup = "SupportPopup";
	public const string OnlineСhatPopup = "OnlineСhatPopup";
	
	public const string PulsePopup = "PulsePopup";
	public const string LivetexPopup = "OnlineСhatPopup";

	public const string InfoGameContainerTag = "InfoGameContainer";

	public const string SlotInfoLayer = "SlotInfo";
	public const string SlotReelsLayer = "SlotReels";
	public const string SlotOverlayLayer = "SlotOverlay";
	public const string SlotForegroundAnimationLayer = "SlotForegroundAnimation";

	#endregion Popups constanse

	#region Bonus info

	public const string BonusPopupTemplate = "BonusPopupTemplate";
	public const string BonusLocalizedPopupTemplate = "BonusLocalizedPopupTemplate";

	/// <summary>
	/// "eightdays1" starts the series continued by Eightdays2 to Eightdays5 below, while the super
	/// and class names use "eightdays_" with a word suffix, so a prefix test on "eightdays" matches
	/// all seven of these names.
	/// </summary>
	public const string WelcomeBonusSysName = "eightdays1";
	public const string AddedBonusSysName = "added";
	
	public const string SuperBonusSysName = "eightdays_super";
	public const string ClassBonusSysName = "eightdays_class";
	public const string VipBonusSysName = "vip";
	/// <summary>
	/// "lvlup" is a prefix of each Lvlup* name below, each being "lvlup" followed by one of
	/// RubyLevel, DiamondLevel, SapphireLevel or ObsidianLevel; for example "lvlup" + RubyLevel
	/// equals Lvlupruby. A StartsWith("lvlup") test therefore matches the plain level-up name and
	/// all four level-specific ones.
	/// </summary>
	public const string LevelUpBonusSysName = "lvlup";

	/// <summary>
	/// Nine names in a fixed order. The array can use consts declared further down because const
	/// values are fixed at compile time; a non-const static field declared below would still be
	/// null here, since static fields are initialized top to bottom. The array is public and
	/// mutable, so an element written by any code changes it for every reader. Eightdays5 and
	/// Lvlupobsidian are not among the entries.
	/// </summary>
	public static string[] OrdinalBonusSysNames = new string[]
	{Eightdays2, Eightdays3, Eightdays4, AddedBonusSysName,
	 Lvlupruby, Lvlupdiamond, Lvlupsapphire, CreditBonusSysName, QiwiBonusSysName,};
	public const string Eightdays2 = "eightdays2";
	public const string Eightdays3 = "eightdays3";
	public const string Eightdays4 = "eightdays4";
	public const string Eightdays5 = "eightdays5";

	public const string Lvlupruby = "lvlupruby";
	public const string Lvlupdiamond = "lvlupdiamond";
	public const string Lvlupsapphire = "lvlupsapphire";
	public const string Lvlupobsidian = "lvlupobsidian";
	
	/// <summary>
	/// Has the same text "cc" as CREDIT_CARD_PAYMENT, so a string comparison alone cannot tell this
	/// bonus name from that payment type.
	/// </summary>
	public const string CreditBonusSysName = "cc";
	public const string QiwiBonusSysName = "qiwi_ps";
	
	public const string HeaderLabel = "Header";
	public const string MainTextLabel = "MainText";
	public const string AdditionalTextLabel = "AdditionalText";
	public const string AdditionalTextLabel_2 = "AdditionalText_2";
	public const string AdditionalSecondTextLabel = "AdditionalSecondText";
	public const string ValueTextLabel = "Value";
	public const string ValueTextLabel_2 = "Value_2";

	public const string BoosterContainerName = "Booster";
	public const string BoosterHeaderLabel = "BoosterHeader";
	public const string BoosterTextLabel = "BoosterText";
	public const string Eightdays3BoosterHeader = "eightdays3_booster_header";
	public const string Eightdays3BoosterText = "eightdays3_booster_text";

	public const string BonusPopupDefaultButtonLabel = "popup_bonus_default_btn";

	/// <summary>
	/// Five lowercase level names; four of them also form the tail of the Lvlup* bonus names above,
	/// and PlatinumLevel has no matching lvlup constant in this class.
	/// </summary>
	public const string PlatinumLevel = "platinum";
	public const string RubyLevel = "ruby";
	public const string DiamondLevel = "diamond";
	public const string SapphireLevel = "sapphire";
	public const string ObsidianLevel = "obsidian";

	public const string DemoCoinsBonusSysName = "demoCoinsBonus";
	public const string DemoCumulativeBonusSysName = "demoCumulativeBonus";
	public const string DemoCumulativeBonusTime = "demoCumulativeBonusTime";

	public const string ShowedBonuses = "ShowedBonuses";
	public const string ShowedObtainedBonuses = "ShowedObtainedBonuses";

	public const string LastShowPrefix = "LastShow_";
	#endregion Bonus info

	#region Cash box info

	public const string CashOutContainer = "CashOutContainer";
	public const string HistoryContainer = "HistoryContainer";
	public const string CashBoxCenterContainer = "CenterContainer";
	public const int HistoryOperationsPerPage = 4;

	public const string DemoWPCashierEnable = "DemoWPCashierEnable";

	#endregion Cash box info
	
	#region Appsflyer events
	public const int AF_PerPage = 20;
	public const int AF_PeriodicalUpdate = 3;
	#endregion

	#region Livetext info

	/// <summary>
	/// These state strings are PascalCase, and most message types below are lowercase ("message",
	/// "hold", "closed") while two are PascalCase. Because == compares case-sensitively, incoming
	/// text must match this exact casing to be equal.
	/// </summary>
	public const string LivetexStateDelivered = "Delivered";
	public const string LivetexStateSending = "Sending";
	public const string LivetexStateError = "Error";

	public const string LivetexTypeTextMessage = "message";
	public const string LivetexTypeHoldMessage = "hold";
	public const string LivetexTypeClient = "LivetexTypeClient";
	public const string LivetexTypeClosed = "closed";
	public const string LivetexTypeFileMessage = "FileMessage";

	public const string LivetexOperatorOnline = "Оператор онлайн";
	public const string LivetexOperatorOffline = "Оператор не в сети";
	public const string LivetexStateSelectDestination = "SelectDestination";

	/// <summary>
	/// This singular message string and the plural one two lines below differ only by a trailing s,
	/// so an edit to either must keep them distinct or the two fields would hold the same text.
	/// </summary>
	public const string SettingsLiveTexMessage = "livetexMessage";
	public const string SettingsOnlineChatState = "OnlineChatState";
	public const string SettingsLivetexMessages = "livetexMessages";
	public const string SettingsLivetexLastMessageID = "livetexLastMessageID";
	public const float SettingsLivetexWaitTime = 10f;

	public const int SettingsLivetexOperatorDirection = 1;
	public const int SettingsLivetexClientDirection = 2;

	#endregion

	#endregion Constanse
	
	/// <summary>
	/// Month numbers as strings "1" to "12" without leading zeros. Index i holds month i + 1, the
	/// same order as MonthsArray, so both arrays are indexed with the same zero-based month.
	/// </summary>
	public static string[] MonthNumbers = new string[]
	{"1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12"};
	
	/// <summary>
	/// Russian month names in calendar order, January at index 0, so month number m maps to
	/// MonthsArray[m - 1]; for m = 3 that is index 2, the third name. With twelve entries, an m
	/// outside 1 to 12 throws IndexOutOfRangeException.
	/// </summary>
	public static string[] MonthsArray = new string[]
	{
		"Январь", "Февраль", "Март", "Апрель", "Май", "Июнь",
		"Июль", "Август", "Сентябрь", "Октябрь", "Ноябрь", "Декабрь"
	};

	public static int BurzhDefaultCountryIndex = 0;
	/// <summary>
	/// Matches any single non-digit character, so Regex.Replace(text, RegexpOnlyDigit, "") keeps
	/// only digits: "+1 (234) 567-89-01" becomes "12345678901". In .NET, \d also matches digits of
	/// other Unicode scripts, not only 0 to 9.
	/// </summary>
	public static string RegexpOnlyDigit = "[^\\d]";
	/// <summary>
	/// Each key is the count of '#' placeholders in its format, e.g. "{0:###-##-##}" has 3 + 2 + 2
	/// = 7. The '#' specifiers apply to numeric arguments and fill digits from the right, so
	/// string.Format(PhoneFormats[7], 1234567) gives "123-45-67", and 12345678901 under key 11
	/// gives "123-456-789-01". Only lengths 5 to 15 exist; the indexer throws KeyNotFoundException
	/// for any other count, while TryGetValue returns false.
	/// </summary>
	public static Dictionary<int, string> PhoneFormats = new Dictionary<int, string>
	{
		{5, "{0:###-##}"},
		{6, "{0:###-###}"},
		{7, "{0:###-##-##}"},
		{8, "{0:####-##-##}"},
		{9, "{0:###-###-###}"},
		{10, "{0:###-###-##-##}"},
		{11, "{0:###-###-###-##}"},
		{12, "{0:###-###-##-##-##}"},
		{13, "{0:###-###-###-####}"},
		{14, "{0:###-###-##-##-##-##}"},
		{15, "{0:###-###-###-##-##-##}"},
	};
	/// <summary>
	/// Maps a two-letter country code to its dialing prefix as text. Most values are '+' and
	/// digits, but some carry a hyphenated part such as "+1-684" or "+44-1481", which
	/// RegexpOnlyDigit can strip. Several codes share a prefix ("+1" for CA and US, "+7" for KZ and
	/// RU), so inverting the map would lose entries. A repeated key in this initializer would throw
	/// during type initialization and make every static field of the class unusable.
	/// </summary>
	public static Dictionary<string, string> PhoneCodeByCountryCode = new Dictionary<string, string>
	{
		{ "AF", "+93" },
		{ "AL", "+355" },
		{ "DZ", "+213" },
		{ "AS", "+1-684" },
		{ "AD", "+376" },
		{ "AO", "+244" },
		{ "AI", "+1-264" },
		{ "AQ", "+672" },
		{ "AG", "+1-268" },
		{ "AR", "+54" },
		{ "AM", "+374" },
		{ "AW", "+297" },
		{ "AU", "+61" },
		{ "AT", "+43" },
		{ "AZ", "+994" },
		{ "BS", "+1-242" },
		{ "BH", "+973" },
		{ "BD", "+880" },
		{ "BB", "+1-246" },
		{ "BY", "+375" },
		{ "BE", "+32" },
		{ "BZ", "+501" },
		{ "BJ", "+229" },
		{ "BM", "+1-441" },
		{ "BT", "+975" },
		{ "BO", "+591" },
		{ "BA", "+387" },
		{ "BW", "+267" },
		{ "BR", "+55" },
		{ "IO", "+246" },
		{ "VG", "+1-284" },
		{ "BN", "+673" },
		{ "BG", "+359" },
		{ "BF", "+226" },
		{ "BI", "+257" },
		{ "KH", "+855" },
		{ "CM", "+237" },
		{ "CA", "+1" },
		{ "CV", "+238" },
		{ "KY", "+1-345" },
		{ "CF", "+236" },
		{ "TD", "+235" },
		{ "CL", "+56" },
		{ "CN", "+86" },
		{ "CX", "+61" },
		{ "CC", "+61" },
		{ "CO", "+57" },
		{ "KM", "+269" },
		{ "CK", "+682" },
		{ "CR", "+506" },
		{ "HR", "+385" },
		{ "CU", "+53" },
		{ "CW", "+599" },
		{ "CY", "+357" },
		{ "CZ", "+420" },
		{ "CD", "+243" },
		{ "DK", "+45" },
		{ "DJ", "+253" },
		{ "DM", "+1-767" },
		{ "DO", "+1-809" },
		{ "TL", "+670" },
		{ "EC", "+593" },
		{ "EG", "+20" },
		{ "SV", "+503" },
		{ "GQ", "+240" },
		{ "ER", "+291" },
		{ "EE", "+372" },
		{ "ET", "+251" },
		{ "FK", "+500" },
		{ "FO", "+298" },
		{ "FJ", "+679" },
		{ "FI", "+358" },
		{ "FR", "+33" },
		{ "PF", "+689" },
		{ "GA", "+241" },
		{ "GM", "+220" },
		{ "GE", "+995" },
		{ "DE", "+49" },
		{ "GH", "+233" },
		{ "GI", "+350" },
		{ "GR", "+30" },
		{ "GL", "+299" },
		{ "GD", "+1-473" },
		{ "GU", "+1-671" },
		{ "GT", "+502" },
		{ "GG", "+44-1481" },
		{ "GN", "+224" },
		{ "GW", "+245" },
		{ "GY", "+592" },
		{ "HT", "+509" },
		{ "HN", "+504" },
		{ "HK", "+852" },
		{ "HU", "+36" },
		{ "IS", "+354" },
		{ "IN", "+91" },
		{ "ID", "+62" },
		{ "IR", "+98" },
		{ "IQ", "+964" },
		{ "IE", "+353" },
		{ "IM", "+44-1624" },
		{ "IL", "+972" },
		{ "IT", "+39" },
		{ "CI", "+225" },
		{ "JM", "+1-876" },
		{ "JP", "+81" },
		{ "JE", "+44-1534" },
		{ "JO", "+962" },
		{ "KZ", "+7" },
		{ "KE", "+254" },
		{ "KI", "+686" },
		{ "XK", "+383" },
		{ "KW", "+965" },
		{ "KG", "+996" },
		{ "LA", "+856" },
		{ "LV", "+371" },
		{ "LB", "+961" },
		{ "LS", "+266" },
		{ "LR", "+231" },
		{ "LY", "+218" },
		{ "LI", "+423" },
		{ "LT", "+370" },
		{ "LU", "+352" },
		{ "MO", "+853" },
		{ "MK", "+389" },
		{ "MG", "+261" },
		{ "MW", "+265" },
		{ "MY", "+60" },
		{ "MV", "+960" },
		{ "ML", "+223" },
		{ "MT", "+356" },
		{ "MH", "+692" },
		{ "MR", "+222" },
		{ "MU", "+230" },
		{ "YT", "+262" },
		{ "MX", "+52" },
		{ "FM", "+691" },
		{ "MD", "+373" },
		{ "MC", "+377" },
		{ "MN", "+976" },
		{ "ME", "+382" },
		{ "MS", "+1-664" },
		{ "MA", "+212" },
		{ "MZ", "+258" },
		{ "MM", "+95" },
		{ "NA", "+264" },
		{ "NR", "+674" },
		{ "NP", "+977" },
		{ "NL", "+31" },
		{ "AN", "+599" },
		{ "NC", "+687" },
		{ "NZ", "+64" },
		{ "NI", "+505" },
		{ "NE", "+227" },
		{ "NG", "+234" },
		{ "NU", "+683" },
		{ "KP", "+850" },
		{ "MP", "+1-670" },
		{ "NO", "+47" },
		{ "OM", "+968" },
		{ "PK", "+92" },
		{ "PW", "+680" },
		{ "PS", "+970" },
		{ "PA", "+507" },
		{ "PG", "+675" },
		{ "PY", "+595" },
		{ "PE", "+51" },
		{ "PH", "+63" },
		{ "PN", "+64" },
		{ "PL", "+48" },
		{ "PT", "+351" },
		{ "PR", "+1-787" },
		{ "QA", "+974" },
		{ "CG", "+242" },
		{ "RE", "+262" },
		{ "RO", "+40" },
		{ "RU", "+7" },
		{ "RW", "+250" },
		{ "BL", "+590" },
		{ "SH", "+290" },
		{ "KN", "+1-869" },
		{ "LC", "+1-758" },
		{ "MF", "+590" },
		{ "PM", "+508" },
		{ "VC", "+1-784" },
		{ "WS", "+685" },
		{ "SM", "+378" },
		{ "ST", "+239" },
		{ "SA", "+966" },
		{ "SN", "+221" },
		{ "RS", "+381" },
		{ "SC", "+248" },
		{ "SL", "+232" },
		{ "SG", "+65" },
		{ "SX", "+1-721" },
		{ "SK", "+421" },
		{ "SI", "+386" },
		{ "SB", "+677" },
		{ "SO", "+252" },
		{ "ZA", "+27" },
		{ "KR", "+82" },
		{ "SS", "+211" },
		{ "ES", "+34" },
		{ "LK", "+94" },
		{ "SD", "+249" },
		{ "SR", "+597" },
		{ "SJ", "+47" },
		{ "SZ", "+268" },
		{ "SE", "+46" },
		{ "CH", "+41" },
		{ "SY", "+963" },
		{ "TW", "+886" },
		{ "TJ", "+992" },
		{ "TZ", "+255" },
		{ "TH", "+66" },
		{ "TG", "+228" },
		{ "TK", "+690" },
		{ "TO", "+676" },
		{ "TT", "+1-868" },
		{ "TN", "+216" },
		{ "TR", "+90" },
		{ "TM", "+993" },
		{ "TC", "+1-649" },
		{ "TV", "+688" },
		{ "VI", "+1-340" },
		{ "UG", "+256" },
		{ "UA", "+380" },
		{ "AE", "+971" },
		{ "GB", "+44" },
		{ "US", "+1" },
		{ "UY", "+598" },
		{ "UZ", "+998" },
		{ "VU", "+678" },
		{ "VA", "+379" },
		{ "VE", "+58" },
		{ "VN", "+84" },
		{ "WF", "+681" },
		{ "EH", "+212" },
		{ "YE", "+967" },
		{ "ZM", "+260" },
		{ "ZW", "+263" },
	};
	/// <summary>
	/// Fifteen entries with Russian country names; each key also occurs in CountriesArrayBurzh and
	/// PhoneCodeByCountryCode, so it can be looked up in either. Despite the name this is a
	/// Dictionary, and .NET does not document its enumeration order, so a display order taken from
	/// enumerating it is not guaranteed.
	/// </summary>
	public static Dictionary<string, string> CountriesArray = new Dictionary<string, string>
	{
		{ "RU", "Россия" },
		{ "UA", "Украина" },
		{ "BY", "Беларусь" },
		{ "KZ", "Казахстан" },
		{ "AZ", "Азербайджан" },
		{ "AM", "Армения" },
		{ "GE", "Грузия" },
		{ "KG", "Кыргызстан" },
		{ "MD", "Молдова" },
		{ "TJ", "Таджикистан" },
		{ "TM", "Туркменистан" },
		{ "UZ", "Узбекистан" },
		{ "LV", "Латвия" },
		{ "LT", "Литва" },
		{ "EE", "Эстония" },
	};
	
	/// <summary>
	/// English country names under the same keys, in the same order, as PhoneCodeByCountryCode, so
	/// any key from one is present in the other.
	/// </summary>
	public static Dictionary<string, string> CountriesArrayBurzh = new Dictionary<string, string>
	{
		{ "AF", "Afghanistan" },
		{ "AL", "Albania" },
		{ "DZ", "Algeria" },
		{ "AS", "American Samoa" },
		{ "AD", "Andorra" },
		{ "AO", "Angola" },
		{ "AI", "Anguilla" },
		{ "AQ", "Antarctica" },
		{ "AG", "Antigua and Barbuda" },
		{ "AR", "Argentina" },
		{ "AM", "Armenia" },
		{ "AW", "Aruba" },
		{ "AU", "Australia" },
		{ "AT", "Austria" },
		{ "AZ", "Azerbaijan" },
		{ "BS", "Bahamas" },
		{ "BH", "Bahrain" },
		{ "BD", "Bangladesh" },
		{ "BB", "Barbados" },
		{ "BY", "Belarus" },
		{ "BE", "Belgium" },
		{ "BZ", "Belize" },
		{ "BJ", "Benin" },
		{ "BM", "Bermuda" },
		{ "BT", "Bhutan" },
		{ "BO", "Bolivia" },
		{ "BA", "Bosnia and Herzegovina" },
		{ "BW", "Botswana" },
		{ "BR", "Brazil" },
		{ "IO", "British Indian Ocean Territory" },
		{ "VG", "British Virgin Islands" },
		{ "BN", "Brunei" },
		{ "BG", "Bulgaria" },
		{ "BF", "Burkina Faso" },
		{ "BI", "Burundi" },
		{ "KH", "Cambodia" },
		{ "CM", "Cameroon" },
		{ "CA", "Canada" },
		{ "CV", "Cape Verde" },
		{ "KY", "Cayman Islands" },
		{ "CF", "Central African Republic" },
		{ "TD", "Chad" },
		{ "CL", "Chile" },
		{ "CN", "China" },
		{ "CX", "Christmas Island" },
		{ "CC", "Cocos Islands" },
		{ "CO", "Colombia" },
		{ "KM", "Comoros" },
		{ "CK", "Cook Islands" },
		{ "CR", "Costa Rica" },
		{ "HR", "Croatia" },
		{ "CU", "Cuba" },
		{ "CW", "Curacao" },
		{ "CY", "Cyprus" },
		{ "CZ", "Czech Republic" },
		{ "CD", "Democratic Republic of the Congo" },
		{ "DK", "Denmark" },
		{ "DJ", "Djibouti" },
		{ "DM", "Dominica" },
		{ "DO", "Dominican Republic" },
		{ "TL", "East Timor" },
		{ "EC", "Ecuador" },
		{ "EG", "Egypt" },
		{ "SV", "El Salvador" },
		{ "GQ", "Equatorial Guinea" },
		{ "ER", "Eritrea" },
		{ "EE", "Estonia" },
		{ "ET", "Ethiopia" },
		{ "FK", "Falkland Islands" },
		{ "FO", "Faroe Islands" },
		{ "FJ", "Fiji" },
		{ "FI", "Finland" },
		{ "FR", "France" },
		{ "PF", "French Polynesia" },
		{ "GA", "Gabon" },
		{ "GM", "Gambia" },
		{ "GE", "Georgia" },
		{ "DE", "Germany" },
		{ "GH", "Ghana" },
		{ "GI", "Gibraltar" },
		{ "GR", "Greece" },
		{ "GL", "Greenland" },
		{ "GD", "Grenada" },
		{ "GU", "Guam" },
		{ "GT", "Guatemala" },
		{ "GG", "Guernsey" },
		{ "GN", "Guinea" },
		{ "GW", "Guinea-Bissau" },
		{ "GY", "Guyana" },
		{ "HT", "Haiti" },
		{ "HN", "Honduras" },
		{ "HK", "Hong Kong" },
		{ "HU", "Hungary" },
		{ "IS", "Iceland" },
		{ "IN", "India" },
		{ "ID", "Indonesia" },
		{ "IR", "Iran" },
		{ "IQ", "Iraq" },
		{ "IE", "Ireland" },
		{ "IM", "Isle of Man" },
		{ "IL", "Israel" },
		{ "IT", "Italy" },
		{ "CI", "Ivory Coast" },
		{ "JM", "Jamaica" },
		{ "JP", "Japan" },
		{ "JE", "Jersey" },
		{ "JO", "Jordan" },
		{ "KZ", "Kazakhstan" },
		{ "KE", "Kenya" },
		{ "KI", "Kiribati" },
		{ "XK", "Kosovo" },
		{ "KW", "Kuwait" },
		{ "KG", "Kyrgyzstan" },
		{ "LA", "Laos" },
		{ "LV", "Latvia" },
		{ "LB", "Lebanon" },
		{ "LS", "Lesotho" },
		{ "LR", "Liberia" },
		{ "LY", "Libya" },
		{ "LI", "Liechtenstein" },
		{ "LT", "Lithuania" },
		{ "LU", "Luxembourg" },
		{ "MO", "Macau" },
		{ "MK", "Macedonia" },
		{ "MG", "Madagascar" },
		{ "MW", "Malawi" },
		{ "MY", "Malaysia" },
		{ "MV", "Maldives" },
		{ "ML", "Mali" },
		{ "MT", "Malta" },
		{ "MH", "Marshall Islands" },
		{ "MR", "Mauritania" },
		{ "MU", "Mauritius" },
		{ "YT", "Mayotte" },
		{ "MX", "Mexico" },
		{ "FM", "Micronesia" },
		{ "MD", "Moldova" },
		{ "MC", "Monaco" },
		{ "MN", "Mongolia" },
		{ "ME", "Montenegro" },
		{ "MS", "Montserrat" },
		{ "MA", "Morocco" },
		{ "MZ", "Mozambique" },
		{ "MM", "Myanmar" },
		{ "NA", "Namibia" },
		{ "NR", "Nauru" },
		{ "NP", "Nepal" },
		{ "NL", "Netherlands" },
		{ "AN", "Netherlands Antilles" },
		{ "NC", "New Caledonia" },
		{ "NZ", "New Zealand" },
		{ "NI", "Nicaragua" },
		{ "NE", "Niger" },
		{ "NG", "Nigeria" },
		{ "NU", "Niue" },
		{ "KP", "North Korea" },
		{ "MP", "Northern Mariana Islands" },
		{ "NO", "Norway" },
		{ "OM", "Oman" },
		{ "PK", "Pakistan" },
		{ "PW", "Palau" },
		{ "PS", "Palestine" },
		{ "PA", "Panama" },
		{ "PG", "Papua New Guinea" },
		{ "PY", "Paraguay" },
		{ "PE", "Peru" },
		{ "PH", "Philippines" },
		{ "PN", "Pitcairn" },
		{ "PL", "Poland" },
		{ "PT", "Portugal" },
		{ "PR", "Puerto Rico" },
		{ "QA", "Qatar" },
		{ "CG", "Republic of the Congo" },
		{ "RE", "Reunion" },
		{ "RO", "Romania" },
		{ "RU", "Russia" },
		{ "RW", "Rwanda" },
		{ "BL", "Saint Barthelemy" },
		{ "SH", "Saint Helena" },
		{ "KN", "Saint Kitts and Nevis" },
		{ "LC", "Saint Lucia" },
		{ "MF", "Saint Martin" },
		{ "PM", "Saint Pierre and Miquelon" },
		{ "VC", "Saint Vincent and the Grenadines" },
		{ "WS", "Samoa" },
		{ "SM", "San Marino" },
		{ "ST", "Sao Tome and Principe" },
		{ "SA", "Saudi Arabia" },
		{ "SN", "Senegal" },
		{ "RS", "Serbia" },
		{ "SC", "Seychelles" },
		{ "SL", "Sierra Leone" },
		{ "SG", "Singapore" },
		{ "SX", "Sint Maarten" },
		{ "SK", "Slovakia" },
		{ "SI", "Slovenia" },
		{ "SB", "Solomon Islands" },
		{ "SO", "Somalia" },
		{ "ZA", "South Africa" },
		{ "KR", "South Korea" },
		{ "SS", "South Sudan" },
		{ "ES", "Spain" },
		{ "LK", "Sri Lanka" },
		{ "SD", "Sudan" },
		{ "SR", "Suriname" },
		{ "SJ", "Svalbard and Jan Mayen" },
		{ "SZ", "Swaziland" },
		{ "SE", "Sweden" },
		{ "CH", "Switzerland" },
		{ "SY", "Syria" },
		{ "TW", "Taiwan" },
		{ "TJ", "Tajikistan" },
		{ "TZ", "Tanzania" },
		{ "TH", "Thailand" },
		{ "TG", "Togo" },
		{ "TK", "Tokelau" },
		{ "TO", "Tonga" },
		{ "TT", "Trinidad and Tobago" },
		{ "TN", "Tunisia" },
		{ "TR", "Turkey" },
		{ "TM", "Turkmenistan" },
		{ "TC", "Turks and Caicos Islands" },
		{ "TV", "Tuvalu" },
		{ "VI", "U.S. Virgin Islands" },
		{ "UG", "Uganda" },
		{ "UA", "Ukraine" },
		{ "AE", "United Arab Emirates" },
		{ "GB", "United Kingdom" },
		{ "US", "United States" },
		{ "UY", "Uruguay" },
		{ "UZ", "Uzbekistan" },
		{ "VU", "Vanuatu" },
		{ "VA", "Vatican" },
		{ "VE", "Venezuela" },
		{ "VN", "Vietnam" },
		{ "WF", "Wallis and Futuna" },
		{ "EH", "Western Sahara" },
		{ "YE", "Yemen" },
		{ "ZM", "Zambia" },
		{ "ZW", "Zimbabwe" },
	};

	/// <summary>
	/// Ten 'x' digit slots in the (xxx) xxx-xxxx layout; MobileHint further down is the same layout
	/// with one more leading digit slot.
	/// </summary>
	public const string MobileHintWithoutCode = "(xxx) xxx-xxxx";
	
	/// <summary>
	/// These are static fields set from Localization.Get during type initialization. Each holds the
	/// text returned for its key at that moment and keeps it through a language switch until Reload
	/// assigns it again. Reload repeats the key for each field, so a field added here without a
	/// matching line in Reload keeps its first text.
	/// </summary>
	public static string DownloadSlots = Localization.Get("popup_download_slot_text");
	public static string ErrorDownloadingSlots = Localization.Get("const_ErrorDownloadingSlots");
	public static string InstallError = Localization.Get("const_InstallError");
	public static string ServerError = Localization.Get("const_ServerError");
	public static string CloseBtn = Localization.Get("const_CloseBtn");
	public static string Bankrupt = Localization.Get("const_Bankrupt");
	public static string AgreementAccept = Localization.Get("const_AgreementAccept");
	public static string AgreementAccepted = Localization.Get("const_AgreementAccepted");
	/// <summary>
	/// Keys are not uniformly prefixed: most start with "const_", but these two, DownloadSlots and
	/// the bonus and history texts use "popup_" keys. A key therefore cannot be derived from the
	/// field name and must be copied exactly into Reload.
	/// </summary>
	public static string ProfileFilled = Localization.Get("popup_cashbox_out_user_form_filled");
	public static string ProfileNotFilled = Localization.Get("popup_cashbox_out_user_form_not_filled");
	public static string EmailConfirmed = Localization.Get("const_EmailConfirmed");
	public static string EmailNotConfirmed = Localization.Get("const_EmailNotConfirmed");
	public static string ApplicationVersion = Localization.Get("const_ApplicationVersion");
	public static string ServerTemplateLogin = Localization.Get("const_ServerTemplateLogin");
	public static string FieldError = Localization.Get("const_FieldError");
	public static string FieldFillError = Localization.Get("const_FieldFillError");
	public static string PostindexFieldError = Localization.Get("const_PostindexFieldError");
	public static string PhoneFieldError = Localization.Get("const_PhoneFieldError");
	public static string EmailFieldError = Localization.Get("const_EmailFieldError");
	
	public static string RestorePasswordMessage = Localization.Get("const_RestorePasswordMessage");
	public static string RestoreWrongPasswordMessage = Localization.Get("const_RestoreWrongPasswordMessage");
	public static string PasswordEmptyError = Localization.Get("const_PasswordEmptyError");
	public static string DefaultErrorMessage = Localization.Get("const_DefaultErrorMessage");
	public static string CardholderNameErrorMessage = Localization.Get("const_CardholderNameErrorMessage");
	
	public static string NativeInputNameHeader = Localization.Get("const_NativeInputNameHeader");
	public static string NativeInputSurnameHeader = Localization.Get("const_NativeInputSurnameHeader");
	public static string NativeInputPatronymicHeader = Localization.Get("const_NativeInputPatronymicHeader");
	public static string NativeInputCountryHeader = Localization.Get("const_NativeInputCountryHeader");
	public static string NativeInputTownHeader = Localization.Get("const_NativeInputTownHeader");
	public static string NativeInputPhoneHeader = Localization.Get("const_NativeInputPhoneHeader");
	public static string NativeInputZipcodeHeader = Localization.Get("const_NativeInputZipcodeHeader");
	public static string NativeInputAddressHeader = Localization.Get("const_NativeInputAddressHeader");
	public static string NativeMessageSavedHeader = Localization.Get("const_NativeMessageSavedHeader");
	public static string NativeMessageSavedText = Localization.Get("const_NativeMessageSavedText");
	
	public static string NativeInputPasswordRestore = Localization.Get("const_NativeInputPasswordRestore");
	public static string NativeInputEmailAddressRegistration = Localization.Get("const_NativeInputEmailAddressRegistration");
	
	public static string SupportNameFieldError = Localization.Get("const_SupportNameFieldError");
	public static string SupportMessageFieldError = Localization.Get("const_SupportMessageFieldError");
	public static string SupportMessageField = Localization.Get("const_SupportMessageField");
	public static string SupportSubjectField = Localization.Get("const_SupportSubjectField");
	public static string SupportShortSubject1 = Localization.Get("const_SupportShortSubject1");
	public static string SupportSubject1 = Localization.Get("const_SupportSubject1");
	public static string SupportShortSubject2 = Localization.Get("const_SupportShortSubject2");
	public static string SupportSubject2 = Localization.Get("const_SupportSubject2");
	public static string SupportSuccessTitle = Localization.Get("const_SupportSuccessTitle");
	public static string SupportSuccessMessage = Localization.Get("const_SupportSuccessMessage");
	
	public static string CashboxEnterOtherSumMessage = Localization.Get("const_CashboxEnterOtherSumMessage");
	public static string CashboxInputSumErrorMessage = Localization.Get("const_CashboxInputSumErrorMessage");
	public static string CashboxAddMobileMessage = Localization.Get("const_CashboxAddMobileMessage");
	public static string CashboxSelectMobileErrorMessage = Localization.Get("const_CashboxSelectMobileErrorMessage");
	public static string CashBoxOutSumErrorMessage = Localization.Get("const_CashBoxOutSumErrorMessage");
	public static string CashBoxOutNotEnoughMoney = Localization.Get("const_CashBoxOutNotEnoughMoney");
	public static string CashboxAddCardNumber = Localization.Get("const_CashboxAddCardNumber");
	public static string CashboxMessageOutSuccess = Localization.Get("const_CashboxMessageOutSuccess");
	public static string CashboxOutWarningMessage = Localization.Get("const_CashboxOutWarningMessage");
	public static string CardPaymentSystemAccessError = Localization.Get("const_CardPaymentSystemAccessError");
	
	public static string VisaBillingSuccessMessage = Localization.Get("const_VisaBillingSuccessMessage");
	public static string VisaReBillingSuccessMessage = Localization.Get("const_VisaReBillingSuccessMessage");
	public static string VisaBillingFailureMessage = Localization.Get("const_VisaBillingFailureMessage");
	public static string MobileBillingSuccessMessage = Localization.Get("const_MobileBillingSuccessMessage");
	public static string UnexpectedServerResponse = Localization.Get("const_UnexpectedServerResponse");
	public static string CashboxOut = Localization.Get("const_CashboxOut");
	public static string CashOutStatusNew = Localization.Get("const_CashOutStatusNew");
	public static string CashOutStatusCanceled = Localization.Get("const_CashOutStatusCanceled");
	public static string CashOutStatusReady = Localization.Get("const_CashOutStatusReady");
	public static string BonusMoreInformation = Localization.Get("popup_bonus_list_more_info");
	public static string BonusGetInformation = Localization.Get("popup_bonus_list_get_info");
	public static string CashBoxStatusBonusPlayed = Localization.Get("popup_cashbox_history_played_status");
	public static string CashOutStatusDel = Localization.Get("const_CashOutStatusDel");
	public static string CashOutStatusFin = Localization.Get("const_CashOutStatusFin");
	public static string CashOutStatusProc = Localization.Get("const_CashOutStatusProc");
	public static string EmailConfirmSuccess = Localization.Get("const_EmailConfirmSuccess");
	public static string CashboxCsrdholderName = Localization.Get("const_CashboxCsrdholderName");
	public static string CashboxNewCard = Localization.Get("const_NewCard");
	public static string CashboxAnotherSum = Localization.Get("const_AnotherSum");
	
	#region Dialog window Titles
	public static string CopyLoginToast = Localization.Get("const_CopyLoginToast");
	public static string RegisterEmailToast = Localization.Get("const_RegisterEmailToast");

	public static string TitleSuccess = Localization.Get("const_TitleSuccess");
	public static string TitleError = Localization.Get("const_TitleError");
	public static string DialogTitleLbl = Localization.Get("const_DialogTitleLbl");
	public static string DialogMobileTitleLbl = Localization.Get("const_DialogMobileTitleLbl");
	public static string DialogOkayButton = Localization.Get("const_DialogOkayButton");
	public static string DialogCancelButton = Localization.Get("const_DialogCancelButton");
	public static string DialogCloseButton = Localization.Get("const_DialogCloseButton");
	public static string DialogAddButton = Localization.Get("const_DialogAddButton");
	public static string DialogSmsDirectoryButton = Localization.Get("const_DialogSmsDirectoryButton");
	public static string BanTitle = Localization.Get("const_BanTitle");
	public static string BanMessage = Localization.Get("const_BanMessage");

	public static string SupportEmailChooser = Localization.Get("const_email_support_chooser_popup");
	public static string CashierEmailChooser = Localization.Get("const_email_cashier_chooser_popup");
	public static string SupportSubject = Localization.Get("const_email_support_subject");
	#endregion Dialog window Titles

	public static string NoBonus = Localization.Get("const_NoBonus");
	public static string AvailableBonus = Localization.Get("const_AvailableBonus");
	public static string Lobby = Localization.Get("const_Lobby");
	public static string Cashier = Localization.Get("const_Cashier");

	public const string StubBonusSysName = "stub";
	public const int DemoCumulativeBonusInterval = 7200;
	public const int DemoCumulativeBonus = 100;

	/// <summary>
	/// Has one {0} placeholder: string.Format(PurchaseItemFormat, 1000) gives
	/// "coinpurchase_1000_coins", since a plain {0} writes an int without group separators.
	/// </summary>
	public static string PurchaseItemFormat = "coinpurchase_{0}_coins";
	public static int[] DemoCashierItems = new int[] {50000, 10000, 3000, 1000 };
	public static double[] DemoCashierItemsPrices = new double[] { 99.99, 49.99, 19.99, 9.99, 4.99 };

	//code MSK(3)
	public static TimeZoneInfo MSK = TimeZoneInfo.CreateCustomTimeZone("MSK", new TimeSpan(0, 3, 0, 0), "MSK", "MSK");

	public const string SettingsSplashProgress = "SplashProgressValue";
	public const string SettingsSavedLastBets = "savedLastBets";
	public const string SettingsLaunchCount = "launchCount";
	public const string SettingsDemoLaunchSlotCount = "launchSlotCount";

	public const string PopupOpenFromPopup = "from_popup";
	public const string PopupOpenFromGamehall = "from_gamehall";
	public const string PopupOpenFromSlotmenu = "from_slotmenu";

	/// <summary>
	/// Reassigns the localized text fields declared above, each with the same key as its
	/// initializer. It then rebuilds four URL strings from the current DomainConstants.F_URL. No
	/// assignment reads another field, so their order does not matter. Only the fields change:
	/// string references already copied elsewhere keep the old text. The four full-screen login
	/// texts, TIME_URL and FTP_PING are not touched.
	/// </summary>
	public static void Reload()
	{
		DownloadSlots = Localization.Get("popup_download_slot_text");
		ErrorDownloadingSlots = Localization.Get("const_ErrorDownloadingSlots");
		InstallError = Localization.Get("const_InstallError");
		ServerError = Localization.Get("const_ServerError");
		CloseBtn = Localization.Get("const_CloseBtn");
		Bankrupt = Localization.Get("const_Bankrupt");
		AgreementAccept = Localization.Get("const_AgreementAccept");
		AgreementAccepted = Localization.Get("const_AgreementAccepted");
		ProfileFilled = Localization.Get("popup_cashbox_out_user_form_filled");
		ProfileNotFilled = Localization.Get("popup_cashbox_out_user_form_not_filled");
		EmailConfirmed = Localization.Get("const_EmailConfirmed");
		EmailNotConfirmed = Localization.Get("const_EmailNotConfirmed");
		ApplicationVersion = Localization.Get("const_ApplicationVersion");
		ServerTemplateLogin = Localization.Get("const_ServerTemplateLogin");
		FieldError = Localization.Get("const_FieldError");
		FieldFillError = Localization.Get("const_FieldFillError");
		PostindexFieldError = Localization.Get("const_PostindexFieldError");
		PhoneFieldError = Localization.Get("const_PhoneFieldError");
		EmailFieldError = Localization.Get("const_EmailFieldError");
		
		RestorePasswordMessage = Localization.Get("const_RestorePasswordMessage");
		RestoreWrongPasswordMessage = Localization.Get("const_RestoreWrongPasswordMessage");
		PasswordEmptyError = Localization.Get("const_PasswordEmptyError");
		DefaultErrorMessage = Localization.Get("const_DefaultErrorMessage");
		CardholderNameErrorMessage = Localization.Get("const_CardholderNameErrorMessage");
		
		NativeInputNameHeader = Localization.Get("const_NativeInputNameHeader");
		NativeInputSurnameHeader = Localization.Get("const_NativeInputSurnameHeader");
		NativeInputPatronymicHeader = Localization.Get("const_NativeInputPatronymicHeader");
		NativeInputCountryHeader = Localization.Get("const_NativeInputCountryHeader");
		NativeInputTownHeader = Localization.Get("const_NativeInputTownHeader");
		NativeInputPhoneHeader = Localization.Get("const_NativeInputPhoneHeader");
		NativeInputZipcodeHeader = Localization.Get("const_NativeInputZipcodeHeader");
		NativeInputAddressHeader = Localization.Get("const_NativeInputAddressHeader");
		NativeMessageSavedHeader = Localization.Get("const_NativeMessageSavedHeader");
		NativeMessageSavedText = Localization.Get("const_NativeMessageSavedText");
			
		NativeInputPasswordRestore = Localization.Get("const_NativeInputPasswordRestore");
		NativeInputEmailAddressRegistration = Localization.Get("const_NativeInputEmailAddressRegistration");
		
		SupportNameFieldError = Localization.Get("const_SupportNameFieldError");
		SupportMessageFieldError = Localization.Get("const_SupportMessageFieldError");
		SupportMessageField = Localization.Get("const_SupportMessageField");
		SupportSubjectField = Localization.Get("const_SupportSubjectField");
		SupportShortSubject1 = Localization.Get("const_SupportShortSubject1");
		SupportSubject1 = Localization.Get("const_SupportSubject1");
		SupportShortSubject2 = Localization.Get("const_SupportShortSubject2");
		SupportSubject2 = Localization.Get("const_SupportSubject2");
		SupportSuccessTitle = Localization.Get("const_SupportSuccessTitle");
		SupportSuccessMessage = Localization.Get("const_SupportSuccessMessage");

		CashboxEnterOtherSumMessage = Localization.Get("const_CashboxEnterOtherSumMessage");
		CashboxInputSumErrorMessage = Localization.Get("const_CashboxInputSumErrorMessage");
		CashboxAddMobileMessage = Localization.Get("const_CashboxAddMobileMessage");
		CashboxSelectMobileErrorMessage = Localization.Get("const_CashboxSelectMobileErrorMessage");
		CashBoxOutSumErrorMessage = Localization.Get("const_CashBoxOutSumErrorMessage");
		CashBoxOutNotEnoughMoney = Localization.Get("const_CashBoxOutNotEnoughMoney");
		CashboxAddCardNumber = Localization.Get("const_CashboxAddCardNumber");
		CashboxMessageOutSuccess = Localization.Get("const_CashboxMessageOutSuccess");
		CashboxOutWarningMessage = Localization.Get("const_CashboxOutWarningMessage");
		CardPaymentSystemAccessError = Localization.Get("const_CardPaymentSystemAccessError");
		
		VisaBillingSuccessMessage = Localization.Get("const_VisaBillingSuccessMessage");
		VisaReBillingSuccessMessage = Localization.Get("const_VisaReBillingSuccessMessage");
		VisaBillingFailureMessage = Localization.Get("const_VisaBillingFailureMessage");
		MobileBillingSuccessMessage = Localization.Get("const_MobileBillingSuccessMessage");
		UnexpectedServerResponse = Localization.Get("const_UnexpectedServerResponse");
		CashboxOut = Localization.Get("const_CashboxOut");
		CashOutStatusNew = Localization.Get("const_CashOutStatusNew");
		CashOutStatusCanceled = Localization.Get("const_CashOutStatusCanceled");
		CashOutStatusReady = Localization.Get("const_CashOutStatusReady");
		BonusMoreInformation = Localization.Get("popup_bonus_list_more_info");
		BonusGetInformation = Localization.Get("popup_bonus_list_get_info");
		CashBoxStatusBonusPlayed = Localization.Get("popup_cashbox_history_played_status");
		CashOutStatusDel = Localization.Get("const_CashOutStatusDel");
		CashOutStatusFin = Localization.Get("const_CashOutStatusFin");
		CashOutStatusProc = Localization.Get("const_CashOutStatusProc");
		EmailConfirmSuccess = Localization.Get("const_EmailConfirmSuccess");
		CashboxCsrdholderName = Localization.Get("const_CashboxCsrdholderName");
		CashboxNewCard = Localization.Get("const_NewCard");
		CashboxAnotherSum = Localization.Get("const_AnotherSum");
		TitleSuccess = Localization.Get("const_TitleSuccess");
		TitleError = Localization.Get("const_TitleError");
		DialogTitleLbl = Localization.Get("const_DialogTitleLbl");
		DialogMobileTitleLbl = Localization.Get("const_DialogMobileTitleLbl");
		DialogOkayButton = Localization.Get("const_DialogOkayButton");
		DialogCancelButton = Localization.Get("const_DialogCancelButton");
		DialogCloseButton = Localization.Get("const_DialogCloseButton");
		DialogAddButton = Localization.Get("const_DialogAddButton");
		DialogSmsDirectoryButton = Localization.Get("const_DialogSmsDirectoryButton");
		BanTitle = Localization.Get("const_BanTitle");
		BanMessage = Localization.Get("const_BanMessage");
		NoBonus = Localization.Get("const_NoBonus");
		AvailableBonus = Localization.Get("const_AvailableBonus");
		Lobby = Localization.Get("const_Lobby");
		Cashier = Localization.Get("const_Cashier");
		SupportEmailChooser = Localization.Get("const_email_support_chooser_popup");
		CashierEmailChooser = Localization.Get("const_email_cashier_chooser_popup");
		SupportSubject = Localization.Get("const_email_support_subject");
		CopyLoginToast = Localization.Get("const_CopyLoginToast");
		RegisterEmailToast = Localization.Get("const_RegisterEmailToast");

		// Each URL is the current F_URL joined with a fixed path; {0} and {1} stay in the text as
		// composite-format placeholders. Without a call here, these fields keep the domain read
		// during type initialization.
		APP_SETTING_URL = DomainConstants.F_URL + "/mobile/localization/u/{0}_localization_{1}.csv";
		GAME_DATA = DomainConstants.F_URL + "/mobile/properties/v2/{0}_{1}.properties";
		TERMS_DATA = DomainConstants.F_URL + "/mobile/localization/v2/terms_{0}.csv";
		BONUS_INFO_URL = DomainConstants.F_URL + "/mobile/bonus/bonus_all_info.json";
	}

	
	#region Settings middleware credentials constanse
	
	public const string EmailRegexp = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
	/// <summary>
	/// Unanchored, so IsMatch succeeds when any part of the text fits. After an optional '+', group
	/// 1 captures an optional single character from its set, and group 2 captures ten digits, each
	/// optionally preceded by a run of '(', ')', space or '-'. For "(123) 456-7890" group 1 is
	/// empty and group 2 is the whole text; fewer than ten digits in total fails.
	/// </summary>
	public const string MobilePhoneRegexp = @"\+?([8|7]?)(([() -]*\d){10})";
	/// <summary>
	/// Anchored and digits only, so the spaces of CardHint must be removed first. Lengths depend on
	/// the leading digits: 4 then 12 or 15 (13 or 16 in all); 51 to 55 then 14 (16); 6011 or 65xx
	/// then 12 (16); 34 or 37 then 13 (15); 300 to 305, or 36 or 38 with one digit, then 11 (14);
	/// 2131 or 1800 then 11 (15); 35 with three digits then 11 (16). Only prefix and length are
	/// checked, not a check digit.
	/// </summary>
	public const string CardRegexp = @"^(?:4[0-9]{12}(?:[0-9]{3})?|5[1-5][0-9]{14}|6(?:011|5[0-9][0-9])[0-9]{12}|3[47][0-9]{13}|3(?:0[0-5]|[68][0-9])[0-9]{11}|(?:2131|1800|35\d{3})\d{11})$";
	/// <summary>
	/// Lowercase Latin letters only, words separated by single whitespace characters, with some
	/// alternatives requiring a '.' after a word; capitals fail without RegexOptions.IgnoreCase.
	/// For example "abc def" matches the third alternative: 'a' as the single first letter, no
	/// apostrophe, "bc" as two or more letters, one space, then "def".
	/// </summary>
	public const string CardholderRegexp = @"^([a-z]{1,1}[']*[a-z]{2,}[\s][a-z]{2,}[\.][\s][a-z]{2,})|([a-z]{2,}[\s][a-z]{2,}[\.][\s][a-z]{1,1}[']*[a-z]{2,})|([a-z]{1,1}[']*[a-z]{2,}[\s][a-z]{2,})|([a-z]{1,1}[a-z]{2,}[\s][a-z]{1,1}['][a-z]{2,})";
	/// <summary>
	/// Replacing each match with "" trims and collapses whitespace: ^\s+ takes a leading run, \s+$
	/// a trailing run, and \s+(?=\s) each whitespace character that another whitespace character
	/// follows. Tracing "  a   b ": both leading spaces go, two of the three inner spaces go, and
	/// the final space goes, giving "a b". A collapsed run keeps its last character, so a tab
	/// ending a run stays a tab.
	/// </summary>
	public const string WhitespaceRegexp = @"^\s+|\s+$|\s+(?=\s)";
	/// <summary>
	/// Matches one or more lowercase Cyrillic or Latin letters at the start. ё is listed on its own
	/// because it lies outside the а-я code range. Only the start is anchored, so what follows that
	/// run is not examined. Capital letters need lower-casing or RegexOptions.IgnoreCase.
	/// </summary>
	public const string NamesRegexp = @"^([а-яёa-z]{1,})";
	/// <summary>
	/// The same start-anchored form as NamesRegexp, with whitespace, an escaped literal hyphen and
	/// digits added, so "a-1 b" matches while a leading '.' fails.
	/// </summary>
	public const string CityRegexp = @"^([а-яёa-z\s\-0-9]{1,})";
	/// <summary>
	/// One character: a Latin letter of either case, an underscore or a hyphen, the hyphen being
	/// literal because it closes the class. Unanchored, so IsMatch is true for "item_100" and false
	/// for "100".
	/// </summary>
	public const string DemoIAPRegexp = @"([a-zA-Z_-])";
	
	/// <summary>
	/// Anchored at both ends: 1 to 20 characters, each a digit, word character, hyphen or space.
	/// "123-45" matches, while a 21-character value or one containing '.' fails. In .NET, \w also
	/// covers letters of any script and the underscore.
	/// </summary>
	public const string ZipcodeRegexp = @"^[\d\w\-\ ]{1,20}$";
	
	#endregion Settings middleware credentials constanse
	
	#region Spin Payment
	
	public const string RUB = "RUB";
	public const string USD = "USD";
	public const string SymbolRUB = "₽";
	public const string SymbolUSD = "$";
	public const string CREDIT_CARD_PAYMENT = "cc";
	public const string QIWI_PAYMENT = "qiwi";
	public const string MK_MOBILE_PAYMENT = "mk";
	public const string SMS_MOBILE_PAYMENT = "sms";
	/// <summary>
	/// MobileHint has eleven 'x' digit slots, one more than MobileHintWithoutCode. CardHint has
	/// sixteen in four groups of four, a length CardRegexp accepts for several prefixes, though the
	/// spaces themselves would fail that pattern.
	/// </summary>
	public const string MobileHint = "x (xxx) xxx-xxxx";
	public const string CardHint = "xxxx xxxx xxxx xxxx";
	public const string EcommpayCardPaymentSystem = "ecommpay";
	public const string YandexCardPaymentSystem = "yamoney.ru";

	public const string CashierFailed = "cashier/pay/fail";
	public const string VisaBillingSuccess = "bill_visa_ok";
	public const string VisaBillingFailure = "bill_visa_fail";
	public const string VisaReBillingSuccess = "re_bill_visa_ok";
	
	public const string WebViewClosed = "pressedNavClose";
	
	#endregion Spin Payment

	#region Full Screen Login Constants
	
	/// <summary>
	/// Color32 stores each channel as a byte from 0 to 255: alpha 255 is fully opaque, and 128 on
	/// all three color channels is a mid gray. Color32 is a struct, so readers get copies, but the
	/// fields are not readonly, and assigning one changes it for all later readers.
	/// </summary>
	public static Color32 White = new Color32(255, 255, 255, 255);
	public static Color32 DisabledSlotGray = new Color32(128, 128, 128, 255);
	
	/// <summary>
	/// Set only here at type initialization and not assigned by Reload, so these four keep the
	/// language active when the class was first initialized.
	/// </summary>
	public static string ErrorEmailExists = Localization.Get("const_email_validation__data_exists");
	public static string UnknownServerError = Localization.Get("const_unknown_server_error");
	public static string IncorrectPassword = Localization.Get("const_incorrect_password");
	public static string LostConnection = Localization.Get("popup_lost_connection_text");

	/// <summary>
	/// The four string URLs here are F_URL plus a fixed path, captured at type initialization;
	/// Reload rebuilds the same four from the F_URL current at that call.
	/// </summary>
	public static string APP_SETTING_URL = DomainConstants.F_URL + "/mobile/localization/u/{0}_localization_{1}.csv";
	/// <summary>
	/// Built as a Uri during type initialization, so a malformed string would throw
	/// UriFormatException there. That would surface as TypeInitializationException on first use of
	/// any static field. It does not depend on F_URL, and Reload leaves it unchanged.
	/// </summary>
	public static Uri TIME_URL = new Uri("http://slots.example/slt/application.dat");
	/// <summary>
	/// Only a path beginning with '/', without scheme or host, unlike the neighbouring URL strings
	/// that start with F_URL; Reload leaves it as is.
	/// </summary>
	public static string FTP_PING = "/mobile/ping.txt";
	public static string GAME_DATA = DomainConstants.F_URL + "/mobile/properties/v2/{0}_{1}.properties";
	public static string TERMS_DATA = DomainConstants.F_URL + "/mobile/localization/v2/terms_{0}.csv";
	public static string BONUS_INFO_URL = DomainConstants.F_URL + "/mobile/bonus/bonus_all_info.json";
	
	#endregion Full Screen Login Constants

	/// <summary>
	/// Each list is ascending: UsdBets has 19 steps from 0.01 to 10, RubBets 17 from 1 to 500, and
	/// DemoBets 7 from 1 to 100. A value such as 0.1 has no exact binary double, so equality tests
	/// such as IndexOf against a computed amount can miss. The lists are public and mutable, so
	/// Add, Remove or Sort by any caller changes them for everyone.
	/// </summary>
	public static List<double> UsdBets = new List<double>() { 0.01, 0.02, 0.03, 0.05, 0.10, 0.15, 0.20, 0.25, 0.30, 0.35, 0.40, 0.45, 0.50, 0.75, 1, 1.25, 2.5, 5, 10 };
	public static List<double> RubBets = new List<double>() { 1, 3, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 75, 100, 125, 250, 500 };
	public static List<double> DemoBets = new List<double>() { 1, 2, 5, 10, 20, 50, 100 };

	/// <summary>
	/// Twenty-five ascending thresholds starting at 0; from 250000 onward each step adds 125000, up
	/// to 2000000. For a value v, the highest index whose threshold is at most v marks the last one
	/// reached: 6000 lies between 5000 at index 4 and 7500 at index 5, so index 4.
	/// </summary>
	public static int[] DemoLevels = new[] { 0, 500, 1250, 2500, 5000, 7500, 12500, 25000, 50000, 125000, 250000, 375000, 500000, 625000, 750000, 875000, 1000000, 1125000, 1250000, 1375000, 1500000, 1625000, 1750000, 1875000, 2000000 };

}
