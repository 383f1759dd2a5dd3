using UnityEngine;

/// <summary>
/// The slot screen's info bar (tag InfoBarSlotMenu): the player's balance, the bet per line, the
/// lines played, the total bet and the current win.
/// </summary>
public class SlotMenuInfoBar : MonoBehaviour
{
    [SerializeField] private UILabel balanceLabel;
    [SerializeField] private UILabel betLabel;
    [SerializeField] private UILabel linesLabel;
    [SerializeField] private UILabel totalBetLabel;
    [SerializeField] private UILabel winLabel;

    private double win;

    /// <summary>
    /// The win shown; setting it shows it.
    /// </summary>
    public double Win
    {
        get { return win; }
        set
        {
            win = value;
            winLabel.text = StringUtil.FormatMoney(value, false);
        }
    }

    public void ShowBalance(double balance)
    {
        balanceLabel.text = StringUtil.FormatMoney(balance, false);
    }

    public void ShowBet(double bet, int lines, double totalBet)
    {
        betLabel.text = StringUtil.FormatMoney(bet, false);
        linesLabel.text = lines.ToString();
        totalBetLabel.text = StringUtil.FormatMoney(totalBet, false);
    }
}
