using UnityEngine;

/// <summary>
/// Top bar of the demo (fun and offline) screens: the coin balance and the sound button. One per
/// scene; Instance is the current one. ServerHelper also runs its offline delays as coroutines on
/// it.
/// </summary>
public class TopBarDemo : AbstractTopBar
{
    public static TopBarDemo Instance { get; private set; }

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
    /// Shows the current balance.
    /// </summary>
    public void Refresh()
    {
        if (BalanceLabel != null)
        {
            BalanceLabel.text = StringUtil.FormatMoney(session.Balance, false);
        }
    }

    /// <summary>
    /// Leaves the slot for the demo game hall.
    /// </summary>
    public override void GoToGamehall()
    {
        base.GoToGamehall();
        session.LoadScene(Constants.SettingsDemoGamehallScene);
    }
}
