/*
 * Plays the risk:win sound when a double round is won, while the next-step and lose messages play
 * nothing.
 */
using UnityEngine;
using DalveRa;

public class GnomeSoundsDouble : BaseSlotBehaviour {

    public override void DoubleNextStepMessage() {
    }

    public override void DoubleWinMessage() {
        SoundManager.Instance.Play("risk:win");
    }

    public override void DoubleLoseMessage() {
    }
}
