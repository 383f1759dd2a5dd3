using UnityEngine;
using DalveRa;

/// <summary>
/// Plays the bonus:music sound when a bonus starts, while bet and line changes play nothing.
/// </summary>
public class GnomeSoundsMain : BaseSlotBehaviour {
    public override void BetMessage(int value) { }
    public override void LinesMessage(int value) { }

    public override void BonusMessage() {
        SoundManager.Instance.Play("bonus:music");
    }
}
