/*
 * Moves and animates the gnome in the chest game. Choosing a chest moves it to points[chestId] and
 * fires KeyOpen. When the key animation ends, a coroutine waits frame by frame until
 * OnServerResponseComplete sets the flag, then broadcasts SuperGameKeyAnimationCompleteMessage.
 * Win or lose triggers play next, and both of their end events broadcast SuperGameCompleteMessage.
 * A reset returns the gnome to points[0] and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GnomeSuperAnimator : MonoBehaviour {
    public Transform[] points;

    private Animator _anim;
    private bool isServerResponseComplete = false;

    // idle
    private float nextIdleTime = 3f;
    string[] triggersIdle = {"PointLeft", "PointRight"};

    void Start () {
        _anim = GetComponent<Animator>();
        LogUtil.D("[Gnome.GnomeSuperAnimator] next idle time => " + nextIdleTime);
        LogUtil.D("[Gnome.GnomeSuperAnimator] triggersIdle => " + triggersIdle);
    }

    private void BonusGameChangeLivesMessage() {
        // The Animator integer Lives is taken from the FreeGame state.
        _anim.SetInteger("Lives", DalveRa.GameState.FreeGame.Lives);
    }

    private void ResetState() {
        if (_anim != null) {
            _anim.SetTrigger("Reset");
        }
        ResetIsServerResponseComplete();
        transform.position = points[0].position;
    }

    private void ResetIsServerResponseComplete() {
        isServerResponseComplete = false;
    }

    public void BonusGameStart() {
        ResetState();
        BonusGameChangeLivesMessage();
    }

    public void SuperGameChooseChestMessage(int chestId) {
        // The flag is cleared on each choice, so only a response arriving after this choice lets
        // WaitServerResponse continue.
        ResetIsServerResponseComplete();
        // chestId indexes points, so it must be within the array; points[0] is also the reset
        // position.
        transform.position = points[chestId].position;
        _anim.SetTrigger("KeyOpen");
    }

    public void KeyAnimationComplete() {
        StartCoroutine(WaitServerResponse());
    }

    public void OnServerResponseComplete() {
        isServerResponseComplete = true;
    }

    IEnumerator WaitServerResponse() {
        // If the response came before the key animation ended, the loop exits at once; if it never
        // comes, the coroutine keeps waiting.
        while (!isServerResponseComplete) {
            yield return new WaitForEndOfFrame();
        }
        GameObject bonusGameContainer = GameObject.FindGameObjectWithTag("BonusGameContainer");
        bonusGameContainer.BroadcastMessage("SuperGameKeyAnimationCompleteMessage", SendMessageOptions.DontRequireReceiver);
    }

    public void SuperGameChestWinMessage() {
        _anim.SetTrigger("Win");
    }

    public void SuperGameChestLoseMessage() {
        _anim.SetTrigger("Lose");
    }

    public void LoseAnimationComplete() {
        GameObject bonusGameContainer = GameObject.FindGameObjectWithTag("BonusGameContainer");
        bonusGameContainer.BroadcastMessage("SuperGameCompleteMessage", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// A win ending broadcasts the same completion message as a lose ending.
    /// </summary>
    public void WinAnimationComplete() {
        GameObject bonusGameContainer = GameObject.FindGameObjectWithTag("BonusGameContainer");
        bonusGameContainer.BroadcastMessage("SuperGameCompleteMessage", SendMessageOptions.DontRequireReceiver);
    }


    public void SuperGameResetMessage() {
        ResetState();
    }
}
