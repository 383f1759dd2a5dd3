// Stand-in for the game's server (not the real server): what it keeps in memory for each user.
using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// One account: identity, credentials, personal data, balances and bonuses.
    /// </summary>
    public class ServerUser
    {
        public long Id;
        public string Udid;
        public string Login;
        public string Password;
        public string FastKey;
        public string Email;
        public bool EmailConfirmed;
        public DateTime RegDate;

        // Where the registration came from (RegisterRequest's r / transaction_id / track_id / tr[...] / ad_id).
        public string Referrer;
        public string TransactionId;
        public string TrackId;
        public string AdId;
        public Dictionary<string, string> Tr = new Dictionary<string, string>();

        // Personal data (UserData.data): Sex "0"/"1" or null, BirthDate "yyyy-MM-dd" or null.
        public string LastName;
        public string FirstName;
        public string MiddleName;
        public string Sex;
        public string BirthDate;
        public string Country;
        public string City;
        public string Address;
        public string ZipCode;
        public string Mobile;
        public string GoodTime;
        public List<string> Mobiles = new List<string>();

        // Money, in Currency. Mode is "real" or "fun": which balance the game plays with.
        public string Currency;
        public string Mode = "real";
        public double RealBalance;
        public double FunBalance;
        public double Points;
        public double Exp;

        public List<UserBonus> Bonuses = new List<UserBonus>();

        public double ActualBalance
        {
            get { return Mode == "fun" ? FunBalance : RealBalance; }
        }
    }

    /// <summary>
    /// A bonus of one user: available (offered) or obtained (taken).
    /// </summary>
    public class UserBonus
    {
        public string Id;
        public string SysName;
        public string Name;
        public double Sum;
        public string MinDepSum;
        public string MaxDepSum;
        public int Priority;
        // Seconds left to take it (left_seconds), or none.
        public int? LeftSeconds;
        public bool Obtained;
        // Whether a game reply has carried it as bonus_up since it was obtained.
        public bool Announced;
    }

    /// <summary>
    /// A bonus the server offers: listed in bonus_all_info.json and given to each new user as an
    /// available bonus.
    /// </summary>
    public class BonusOffer
    {
        public string SysName;
        public string Name;
        public string PaymentType;
        public int Sum;
        public bool GameHall;
        public string MinDepSum;
        public string MaxDepSum;
        public int Priority;
        // Seconds left to take it, given to each new account's bonus, or none.
        public int? LeftSeconds;
        // Localization keys of the popup texts (served in the localization CSV).
        public string HeaderKey;
        public string TextKey;
        public string ButtonKey;
    }

    /// <summary>
    /// A step of the level ladder; a user is on the last level whose MinExp his Exp reaches.
    /// </summary>
    public class ServerLevel
    {
        public int Number;
        public string SysName;
        public string Name;
        public double MinExp;
        public double MaxExp;
        public double MinBet;
        public double MaxBet;
        public double Bonus;
    }
}
