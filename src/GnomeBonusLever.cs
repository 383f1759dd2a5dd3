/*
 * Drives one lever of the bonus game, whose wagon number is its GameObject name parsed as an
 * integer and compared against the number carried by broadcast messages. Clicking a lever disables
 * the colliders of it and its siblings, then broadcasts the choice to the object tagged
 * BonusGameContainer. The lever messages then set the Animator bools No and Activated, and a
 * wagon-complete message re-enables the collider of an unactivated lever while lives remain.
 */
using UnityEngine;

public class GnomeBonusLever : MonoBehaviour {

    private Animator _anim;
    private Transform parent;

    void Start () {
        _anim = GetComponent<Animator>();
        // The parent holds the sibling levers, and SetAllColliderState walks its direct children.
        parent = gameObject.transform.parent;
    }

    public void OnSwitch() {
        SetAllColliderState(false);
        GameObject bonusGameContainer = GameObject.FindGameObjectWithTag("BonusGameContainer");
        // int.Parse throws FormatException if the name is not a plain integer.
        bonusGameContainer.BroadcastMessage("BonusGameChooseWagonMessage", int.Parse(name), SendMessageOptions.DontRequireReceiver);
    }

    public void SetAllColliderState(bool state) {
        if (parent != null) {
            foreach (Transform wagon in parent) {
                SetColliderState(wagon, state);
            }
        }
    }

    public void SetColliderState(Transform wagon, bool state) {
        Collider collider = wagon.GetComponent<Collider>();
        if (collider != null) {
            collider.enabled = state;
        }
    }

    public void BonusGameStart() {
        ResetState();
    }

    public void BonusGameLeverStartMessage(int wagonNum) {
        // Every lever receiving this turns off its own collider, but only the lever with the
        // matching number shows No.
        GetComponent<Collider>().enabled = false;
        if (int.Parse(name) == wagonNum) {
            _anim.SetBool("No", true);
        }
    }

    public void BonusGameWagonWinMessage(int wagonNum) {
        // A win animates the lever exactly as a loss does.
        BonusGameWagonLoseMessage(wagonNum);
    }

    public void BonusGameWagonLoseMessage(int wagonNum) {
        if (int.Parse(name) != wagonNum) return;
        _anim.SetBool("No", false);
        _anim.SetBool("Activated", true);
    }

    public void BonusGameGnomeWagonCompleteMessage() {
        // Activated stays true after a pick, so a used lever keeps its collider off until
        // ResetState.
        if (_anim.GetBool("Activated")) return;
        if (DalveRa.GameState.BonusGame.Lives > 0) {
            GetComponent<Collider>().enabled = true;
        }
    }

    private void ResetState() {
        GetComponent<Collider>().enabled = true;
        if (_anim != null) {
            _anim.SetBool("No", false);
            _anim.SetBool("Activated", false);
        }
    }
}
