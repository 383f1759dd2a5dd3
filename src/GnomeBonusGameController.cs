using System.Collections;
using UnityEngine;
using DalveRa;

/// <summary>
/// Runs Gnome's wagon bonus, on the object tagged BonusGameContainer: when shown it resets the
/// round (BonusGameStart); a pulled lever (BonusGameChooseWagonMessage) sends one request, and the
/// wagon drops a gem or slime (the lose is protected while lives are left). When the wagon's
/// animation ends, the gem's score goes into the info bar, the lives are shown and the levers
/// unlock; a reply that opens the doors starts the super chest game (BonusGameWinMessage), and no
/// lives left ends the bonus. A failed request ends it at once.
/// </summary>
public class GnomeBonusGameController : MonoBehaviour {
    private bool waiting;

    private void OnEnable() {
        waiting = false;
        StartCoroutine(StartRound());
    }

    /// <summary>
    /// One frame later, so that every part of the round has run its Start.
    /// </summary>
    private IEnumerator StartRound() {
        yield return null;
        gameObject.BroadcastMessage("BonusGameStart", SendMessageOptions.DontRequireReceiver);
    }

    public void BonusGameChooseWagonMessage(int wagon) {
        if (waiting) {
            return;
        }
        waiting = true;
        gameObject.BroadcastMessage("BonusGameLeverStartMessage", wagon, SendMessageOptions.DontRequireReceiver);
        ServerHelper.SafeBonusGame(() => {
            if (GameState.BonusGame.Score > 0) {
                gameObject.BroadcastMessage("BonusGameWagonWinMessage", wagon, SendMessageOptions.DontRequireReceiver);
                gameObject.BroadcastMessage("BonusGameGemSoundMessage", SendMessageOptions.DontRequireReceiver);
            } else {
                gameObject.BroadcastMessage("BonusGameWagonLoseMessage", wagon, SendMessageOptions.DontRequireReceiver);
                gameObject.BroadcastMessage("BonusGameSlimeSoundMessage", GameState.BonusGame.Lives > 0, SendMessageOptions.DontRequireReceiver);
            }
        }, End, "safe");
    }

    public void BonusGameGnomeWagonWinCompleteMessage() {
        CommonHelper.SlotMenuInfoBar.Win += GameState.BonusGame.Score;
        WagonComplete();
    }

    public void BonusGameGnomeWagonLoseCompleteMessage() {
        WagonComplete();
    }

    public void BonusGameGnomeWagonLoseProtectedCompleteMessage() {
        WagonComplete();
    }

    private void WagonComplete() {
        if (!waiting) {
            return;
        }
        waiting = false;
        gameObject.BroadcastMessage("BonusGameChangeLivesMessage", SendMessageOptions.DontRequireReceiver);
        gameObject.BroadcastMessage("BonusGameGnomeWagonCompleteMessage", SendMessageOptions.DontRequireReceiver);
        if (GameState.BonusGame.StartDoorGame) {
            gameObject.BroadcastMessage("BonusGameWinMessage", SendMessageOptions.DontRequireReceiver);
        } else if (GameState.BonusGame.Lives == 0) {
            End();
        }
    }

    private void End() {
        waiting = false;
        CommonHelper.SlotController.BonusGameEnded();
    }
}
