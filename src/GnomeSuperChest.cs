/*
 * Represents one chest of the super game, identified by the chestId field rather than its name.
 * Clicking it disables its siblings' colliders, broadcasts SuperGameChooseChestMessage with its id
 * and disables its own collider. Win, lose and open messages act only when their id equals
 * chestId, firing the Win, Lose or Open triggers. The end of the open animation broadcasts
 * SuperGameOpenAnimationCompleteMessage. Bonus start and super reset re-enable the collider and
 * fire Reset.
 */
using UnityEngine;

public class GnomeSuperChest : MonoBehaviour {

    public int chestId;

    private Animator _anim;
    private Transform parent;

    void Start () {
        _anim = GetComponent<Animator>();
        parent = gameObject.transform.parent;
    }

    public void OnOpen() {
        SetAllColliderState(false);
        GameObject bonusGameContainer = GameObject.FindGameObjectWithTag("BonusGameContainer");
        bonusGameContainer.BroadcastMessage("SuperGameChooseChestMessage", chestId, SendMessageOptions.DontRequireReceiver);
        GetComponent<Collider>().enabled = false;
    }

    public void SuperGameChooseChestMessage(int choosedChestId) {
        // Whichever chest was chosen, each chest receiving this disables its own collider, so no
        // second chest can be picked.
        GetComponent<Collider>().enabled = false;
    }

    public void SetAllColliderState(bool state) {
        if (parent != null) {
            foreach (Transform chest in parent) {
                SetColliderState(chest, state);
            }
        }
    }

    public void SetColliderState(Transform chest, bool state) {
        Collider collider = chest.GetComponent<Collider>();
        if (collider != null) {
            collider.enabled = state;
        }
    }

    // BonusGame
    public void BonusGameStart() {
        ResetState();
    }

    private void ResetState() {
        // The null check lets a chest without a collider still reset its Animator.
        if (GetComponent<Collider>() != null) {
            GetComponent<Collider>().enabled = true;
        }
        if (_anim != null) {
            _anim.SetTrigger("Reset");
        }
    }

    // SuperMiniGame

    public void SuperGameOpenChestWinMessage(int choosedChestId) {
        // The id filter means a broadcast reaching all chests animates only the chosen one.
        if (choosedChestId == chestId) {
            _anim.SetTrigger("Win");
        }
    }

    public void SuperGameOpenChestLoseMessage(int choosedChestId) {
        if (choosedChestId == chestId) {
            _anim.SetTrigger("Lose");
        }
    }

    public void OpenAnimationComplete() {
        GameObject bonusGameContainer = GameObject.FindGameObjectWithTag("BonusGameContainer");
        bonusGameContainer.BroadcastMessage("SuperGameOpenAnimationCompleteMessage", SendMessageOptions.DontRequireReceiver);
    }

    public void SuperGameChestWinMessage(int choosedChestId) {
        if (choosedChestId == chestId) {
            _anim.SetTrigger("Open");
        }
    }

    public void SuperGameResetMessage() {
        ResetState();
    }
}
