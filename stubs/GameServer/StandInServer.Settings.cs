// Stand-in for the game's server (not the real server): its settings, as public properties that a
// test or the command line sets before (or between) requests.
using System.Collections.Generic;

namespace GameServer
{
    public partial class StandInServer
    {
        /// <summary>
        /// Whether the start's time file (/slt/application.dat) holds the real-mode key
        /// "jaltavel_3x5" (the client then starts online, in real mode).
        /// </summary>
        public bool TimeFileHoldsKey { get; set; }

        /// <summary>
        /// The version that /ping.json reports.
        /// </summary>
        public string Version { get; set; } = "1.0";

        /// <summary>
        /// Currency of new accounts, and the symbol of each currency code.
        /// </summary>
        public string Currency { get; set; } = "RUB";

        public Dictionary<string, string> CurrencySymbols { get; } = new Dictionary<string, string>
        {
            { "RUB", "₽" },
            { "USD", "$" }
        };

        /// <summary>
        /// The balances a new account starts with.
        /// </summary>
        public double StartRealBalance { get; set; } = 1000;

        public double StartFunBalance { get; set; } = 5000;

        /// <summary>
        /// Profile values the server gives every account (UserProfile site/sitegroup).
        /// </summary>
        public string Site { get; set; } = "slots.example";

        public string SiteGroup { get; set; } = "mobile";

        /// <summary>
        /// The game properties file (/mobile/properties/v2/{platform}_{build}.properties): each
        /// entry a "key=value" line; the client stores them in its prefs.
        /// </summary>
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>
        {
            { "TermsVersion", "1.0.0" },
            { "OSAppKey", "gameserver-onesignal-app" },
            { "FBAppID", "100000000000001" }
        };

        /// <summary>
        /// Column names of the localization and terms CSV files, after "KEY".
        /// </summary>
        public List<string> Languages { get; } = new List<string> { "English", "Russian" };

        /// <summary>
        /// The app's texts (/mobile/localization/u/{platform}_localization_{build}.csv): key ->
        /// one text per language of Languages. The client runs online only when this file loads.
        /// </summary>
        public Dictionary<string, string[]> Texts { get; } = new Dictionary<string, string[]>
        {
            { "const_ServerError", new[] { "Server error", "Ошибка сервера" } },
            { "const_AgreementAccept", new[] { "Accept", "Принять" } },
            { "const_AgreementAccepted", new[] { "Accepted", "Принято" } },
            { "const_ApplicationVersion", new[] { "Version {0}", "Версия {0}" } },
            { "const_ServerTemplateLogin", new[] { "Login: {0}", "Логин: {0}" } },
            { "const_EmailConfirmed", new[] { "E-mail confirmed", "E-mail подтверждён" } },
            { "const_EmailNotConfirmed", new[] { "E-mail not confirmed", "E-mail не подтверждён" } },
            { "popup_lost_connection_text", new[] { "No connection", "Нет соединения" } },
            { "const_ErrorDownloadingSlots", new[] { "The slot could not be downloaded", "Не удалось загрузить автомат" } },
            { "popup_bonus_default_btn", new[] { "Get bonus", "Получить бонус" } },
            { "bonus_eightdays1_header", new[] { "Welcome bonus", "Приветственный бонус" } },
            { "bonus_eightdays1_text", new[] { "Make a deposit by card and get a bonus", "Пополните счёт картой и получите бонус" } },
            { "bonus_qiwi_ps_header", new[] { "QIWI bonus", "Бонус QIWI" } },
            { "bonus_qiwi_ps_text", new[] { "Make a deposit by QIWI and get a bonus", "Пополните счёт через QIWI и получите бонус" } }
        };

        /// <summary>
        /// The user agreement's texts (/mobile/localization/v2/terms_{version}.csv), in the same
        /// shape as Texts.
        /// </summary>
        public Dictionary<string, string[]> Terms { get; } = new Dictionary<string, string[]>
        {
            { "terms_title", new[] { "User agreement", "Пользовательское соглашение" } },
            { "terms_page_1", new[] { "1. The player must be of age.", "1. Игрок должен быть совершеннолетним." } },
            { "terms_page_2", new[] { "2. Bets are made in the account's currency.", "2. Ставки делаются в валюте счёта." } }
        };

        /// <summary>
        /// The bonuses on offer: bonus_all_info.json lists them and each new account gets them as
        /// available bonuses.
        /// </summary>
        public List<BonusOffer> BonusOffers { get; } = new List<BonusOffer>
        {
            new BonusOffer
            {
                SysName = "eightdays1", Name = "Приветственный бонус", PaymentType = "cc", Sum = 100,
                MinDepSum = "100", MaxDepSum = "15000", Priority = 10,
                HeaderKey = "bonus_eightdays1_header", TextKey = "bonus_eightdays1_text", ButtonKey = "popup_bonus_default_btn"
            },
            new BonusOffer
            {
                SysName = "qiwi_ps", Name = "Бонус QIWI", PaymentType = "qiwi", Sum = 50,
                MinDepSum = "100", MaxDepSum = "15000", Priority = 5,
                HeaderKey = "bonus_qiwi_ps_header", TextKey = "bonus_qiwi_ps_text", ButtonKey = "popup_bonus_default_btn"
            }
        };

        /// <summary>
        /// The level ladder, lowest first.
        /// </summary>
        public List<ServerLevel> Levels { get; } = new List<ServerLevel>
        {
            new ServerLevel { Number = 1, SysName = "platinum", Name = "Платиновый", MinExp = 0, MaxExp = 1000, MinBet = 1, MaxBet = 100, Bonus = 0 },
            new ServerLevel { Number = 2, SysName = "ruby", Name = "Рубиновый", MinExp = 1000, MaxExp = 5000, MinBet = 1, MaxBet = 500, Bonus = 100 },
            new ServerLevel { Number = 3, SysName = "sapphire", Name = "Сапфировый", MinExp = 5000, MaxExp = 20000, MinBet = 1, MaxBet = 1000, Bonus = 300 },
            new ServerLevel { Number = 4, SysName = "diamond", Name = "Бриллиантовый", MinExp = 20000, MaxExp = 100000, MinBet = 1, MaxBet = 2500, Bonus = 1000 },
            new ServerLevel { Number = 5, SysName = "obsidian", Name = "Обсидиановый", MinExp = 100000, MaxExp = 1000000, MinBet = 1, MaxBet = 5000, Bonus = 3000 }
        };
    }
}
