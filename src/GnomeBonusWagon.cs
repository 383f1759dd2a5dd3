/*
 * Animates one bonus wagon, identified by its GameObject name parsed as an integer. Update fires a
 * Shine trigger at random intervals, and win or lose messages for this wagon's number fire DropGem
 * or DropSlime. The animation-event methods that follow broadcast completion messages to the
 * object tagged BonusGameContainer. After the gem animation the child UILabel shows the bonus
 * coefficient, and BonusGameStart clears that label and fires Reset.
 */
using UnityEngine;

public class GnomeBonusWagon : MonoBehaviour {

    private UILabel label;
    private Animator _anim;
    // idle
    private float nextIdleTime;

    void Start () {
        _anim = GetComponent<Animator>();
        label = GetComponentInChildren<UILabel>();
        // Random.Range with int arguments excludes the maximum, so the first shine comes 5, 6 or 7
        // whole seconds after start.
        nextIdleTime = Time.time + Random.Range(5, 8);
    }

    private void Update() {
        if (Time.time < nextIdleTime) return;
        _anim.SetTrigger("Shine");
        // The next shine is scheduled from the current time, giving the same 5 to 7 second
        // spacing.
        nextIdleTime = Time.time + Random.Range(5, 8);
    }

    private void ResetState() {
        if (_anim != null) {
            _anim.SetTrigger("Reset");
        }
        if (label != null) {
            label.text = string.Empty;
        }
    }

    public void BonusGameStart() {
        ResetState();
    }

    /// <summary>
    /// Runs at the end of the gem animation; it broadcasts the completion first, then shows the
    /// coefficient.
    /// </summary>
    public void GemAnimationComplete() {
        GameObject bonusGameContainer = GameObject.FindGameObjectWithTag("BonusGameContainer");
        bonusGameContainer.BroadcastMessage("BonusGameGnomeWagonWinCompleteMessage", SendMessageOptions.DontRequireReceiver);
        ShowCoef();
    }

    public void SlimeAnimationComplete() {
        GameObject bonusGameContainer = GameObject.FindGameObjectWithTag("BonusGameContainer");
        bonusGameContainer.BroadcastMessage("BonusGameGnomeWagonLoseCompleteMessage", SendMessageOptions.DontRequireReceiver);
    }

    public void SlimeProtectedAnimationComplete() {
        GameObject bonusGameContainer = GameObject.FindGameObjectWithTag("BonusGameContainer");
        bonusGameContainer.BroadcastMessage("BonusGameGnomeWagonLoseProtectedCompleteMessage", SendMessageOptions.DontRequireReceiver);
    }

    public void BonusGameWagonLoseMessage(int wagonNum) {
        if (int.Parse(name) != wagonNum) return;
        _anim.SetTrigger("DropSlime");
    }

    public void BonusGameWagonWinMessage(int wagonNum) {
        if (int.Parse(name) != wagonNum) return;
        _anim.SetTrigger("DropGem");
    }

    private void ShowCoef() {
        // Appending string.Empty turns Coef into its default string form.
        label.text = DalveRa.GameState.BonusGame.Coef + string.Empty;
    }
}
