using Server.Response.User;
using UnityEngine;

/// <summary>
/// Top bar of the real-money screens (game hall and slot menu): the balance, the player's level and
/// bonuses, the sound button and the way to the cashier. One per scene; Instance is the current one.
/// </summary>
public class TopBar : AbstractTopBar
{
    /// <summary>
    /// The player's level name.
    /// </summary>
    public UILabel LevelLabel;

    /// <summary>
    /// How many bonuses the player has.
    /// </summary>
    public UILabel BonusLabel;

    public static TopBar Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        OnStart();
        Refresh();
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Shows the session's balance, level and bonuses.
    /// </summary>
    public void Refresh(bool animate = false)
    {
        UpdateBalance(session.Balance, animate);
        if (session.UserData != null)
        {
            UpdateLevelData(session.UserData.Level);
            UpdateBonusData(session.UserData.Bonus);
        }
    }

    /// <summary>
    /// Shows the balance. The label shows the final sum at once: the count-up that animate asks
    /// for has no art here.
    /// </summary>
    public void UpdateBalance(double balance, bool animate)
    {
        if (BalanceLabel != null)
        {
            BalanceLabel.text = StringUtil.FormatMoney(balance, false);
        }
    }

    public void UpdateLevelData(UserLevel level)
    {
        if (LevelLabel != null && level != null)
        {
            LevelLabel.text = level.Name;
        }
    }

    public void UpdateBonusData(Bonus bonus)
    {
        if (BonusLabel != null && bonus != null)
        {
            BonusLabel.text = (bonus.Count ?? 0).ToString();
        }
    }

    /// <summary>
    /// Goes from the hall to the cashier, the "CashboxPopup" popup.
    /// </summary>
    public void ChangeScene()
    {
        PopupManager.Open(Constants.CashboxPopup);
    }

    /// <summary>
    /// Leaves the slot for the real game hall.
    /// </summary>
    public override void GoToGamehall()
    {
        base.GoToGamehall();
        session.LoadScene(Constants.SettingsGamehallScene);
    }
}
