/*
 * Plays the sounds of the risk game: a start sound on every enable after the first, the waiting
 * sound on each next step and a win sound, and it stops the waiting sound on a throw.
 */
using System.Collections;
using UnityEngine;
using DalveRa;

namespace JustJewels {
    public class RiskSoundControler : BaseSlotBehaviour
    {
        private bool started = false;

        // Use this for initialization
        private void Start () {
            // Unity runs Start after the first OnEnable, so the initial enable stays silent.
            started = true;
        }

        private void OnEnable()
        {
            if (!started)
                return;
            SoundManager.Instance.Play("risk:start");
        }

        private IEnumerator PlayWaitSoundOnEnable()
        {
            yield return new WaitForEndOfFrame ();
            SoundManager.Instance.Play("risk:wait");
        }

        public override void DoubleNextStepMessage()
        {
            SoundManager.Instance.Play("risk:wait");
        }

        public void PlayThrowSound()
        {
            SoundManager.Instance.Stop( "risk:wait" );
        }

        public override void DoubleWinMessage()
        {
            SoundManager.Instance.Play("risk:win");
        }
    }
}
