/*
 * Answers the slot message hooks with no action. Only BonusMessage and BonusSpinMessage do
 * anything, and each just logs a warning with its own name.
 */
using DalveRa;

public class GameMessageHandler : BaseSlotBehaviour
{
    /// <summary>
    /// WinMessage ignores its win info, and BetMessage and LinesMessage ignore their argument.
    /// </summary>
    public override void WinMessage(WMWinInfo info)
    {
    }

    public override void SpinMessage()
    {

    }

    public override void BonusMessage()
    {
        LogUtil.W(this, "BonusMessage");
    }

    public override void BonusSpinMessage()
    {
        LogUtil.W(this, "BonusSpinMessage");
    }

    public override void BetMessage(int i)
    {

    }

    public override void ShowInfoMessage()
    {

    }

    public override void MaxBetMessage()
    {

    }

    public override void LinesMessage(int i)
    {

    }

    public override void DoubleMessage()
    {

    }

    public override void AutoplayMessage()
    {

    }

    public override void SpinCompleteMessage()
    {

    }

    public override void DoubleNextStepMessage()
    {

    }

    public override void SpinStartMessage()
    {

    }
}
