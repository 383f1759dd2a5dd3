/*
 * Shows one of four info panels for the double round, always hiding all four first through
 * ResetState. The next-step message shows the bet panel with the label set to twice the current
 * total win. A win shows the forward panel or the win panel depending on IsDoubleForward, and a
 * loss shows the lose panel.
 */
using System.Collections;
using UnityEngine;

public class GnomeInfoBoxDouble : BaseSlotBehaviour {

    public GameObject infoWin;
    public GameObject infoLose;
    public GameObject infoBet;
    public GameObject infoForward;

    public UILabel labelValue;
    public UITable winLineTable;

    void Start () {
        ResetState();
    }

    public override void DoubleNextStepMessage() {
        ShowDouble();
    }

    public override void DoubleMessage() {
        ResetState();
    }

    public override void DoubleWinMessage() {
        ResetState();
        // Stops any earlier panel coroutine before starting the new one.
        StopAllCoroutines();
        if (DalveRa.GameState.CurrentGame.IsDoubleForward) {
            StartCoroutine(ShowWinOrLose(infoForward));
        } else {
            StartCoroutine(ShowWinOrLose(infoWin));
        }
    }

    public override void DoubleLoseMessage() {
        ResetState();
        StopAllCoroutines();
        StartCoroutine(ShowWinOrLose(infoLose));
    }

    private void ShowDouble() {
        ResetState();
        infoBet.SetActive(true);
        labelValue.text = StringUtil.FormatMoney(DalveRa.GameState.CurrentGame.TotalWinScore * 2, false);
        // Reposition lays out the table again after the label text has changed.
        winLineTable.Reposition();
    }

    private IEnumerator ShowWinOrLose(GameObject showTarget) {
        showTarget.SetActive(true);
        // The panel is activated before the zero-second wait, so that activation is the
        // coroutine's only lasting effect.
        yield return new WaitForSeconds(0);
    }

    private void ResetState() {
        infoLose.SetActive(false);
        infoWin.SetActive(false);
        infoBet.SetActive(false);
        infoForward.SetActive(false);
    }
}
