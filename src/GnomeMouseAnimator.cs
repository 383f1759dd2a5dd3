/*
 * Animates the mouse character. Every frame its Umbrella bool is checked against whether the
 * current total bet reaches the session LifeBet. A Blink trigger fires at random intervals of 3 to
 * 5 whole seconds, and each spin start fires Wave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GnomeMouseAnimator : BaseSlotBehaviour {

    private Animator _anim;

    // idle
    private float nextIdleTime = 5f;

    // umbrella
    private bool umbrella = false;
    private bool Umbrella {
        get { return DalveRa.GameState.CurrentGame.TotalBet >= SessionData.Instance.LifeBet; }
    }

    void OnEnable() {
        if (_anim != null) {
            _anim.SetBool("Umbrella", Umbrella);
            umbrella = Umbrella;
        }
    }

    IEnumerator Start() {
        _anim = GetComponent<Animator>();
        // Start waits one second before the first Umbrella sync, while OnEnable syncs at once but
        // only after _anim has been set.
        yield return new WaitForSeconds(1);
        _anim.SetBool("Umbrella", Umbrella);
        umbrella = Umbrella;
    }

    void Update() {
        // Only a change flips the cached flag, so the Animator bool is written only on
        // transitions.
        if (umbrella != Umbrella) {
            umbrella = !umbrella;
            _anim.SetBool("Umbrella", umbrella);
        }
        if (Time.time < nextIdleTime) return;
        nextIdleTime = Time.time + Random.Range(3, 6);
        _anim.SetTrigger("Blink");
    }

    public override void SpinStartMessage() {
        _anim.SetTrigger("Wave");
    }

    public override void SpinCompleteMessage() {}
}
