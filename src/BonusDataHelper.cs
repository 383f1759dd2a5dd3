/*
 * Gives lazy shared access to the session's bonus data. Callers set the available bonus list, then
 * look bonuses up by system name or check the session's bonus dictionary. A list can also be
 * reordered by priority.
 */
using Server.Response.User;
using System.Linq;
using System.Collections.Generic;

public class BonusDataHelper
{
    private SessionData session;
    private List<Bonus> availableBonusList;
    private static BonusDataHelper _instance;
    public static BonusDataHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BonusDataHelper();
            }
            return _instance;
        }
    }

    public BonusDataHelper()
    {
        this.session = SessionData.Instance;
        
    }

    public List<Bonus> AvailableBonusList
    {
        get
        {
            return availableBonusList;
        }

        set
        {
            this.availableBonusList = value;
        }
    }

    public Bonus FindBySysName(string name)
    {
        Bonus result = null;

        // With no list set, every lookup returns null.
        if (this.availableBonusList != null)
        {
            // Names starting with "vip" are matched by prefix the other way round: an entry whose
            // SysName is "vip" matches a query of "vip3". The first such entry in list order wins.
            if (name.StartsWith("vip"))
            {
                result = this.availableBonusList.Find((x) => name.StartsWith(x.SysName));
            }
            else
            {
                result = this.availableBonusList.Find((x) => x.SysName.Equals(name));
            }

        }
        return result;
    }

    public bool IsUserHasBonus(string name)
    {
        return this.FindBySysName(name) != null;
    }

    public BonusItemInfo GetBonusItemInfo(string sysName)
    {
        return session.Bonuses != null && session.Bonuses.ContainsKey(sysName) ? session.Bonuses[sysName] : null;
    }

    public bool IsBonusNameExist(string sysName)
    {
        return session.Bonuses != null && session.Bonuses.ContainsKey(sysName);
    }

    public void ClearBonusesDict()
    {
        session.Bonuses.Clear();
    }

    public void SortAvailableBonuses(ref List<Bonus> availableBonuses) //sort any bonuses
    {
        // Replaces the caller's reference with a new list, highest Priority first; a null list
        // stays null.
        availableBonuses = availableBonuses?.OrderByDescending(bonus => bonus.Priority).ToList();
    }
}
