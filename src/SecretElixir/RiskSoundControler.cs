/*
 * Plays risk-game sounds: a start sound on enables after Start has run, the waiting loop at each
 * double step, and a win sound. PlayThrowSound stops the waiting sound.
 */
using System.Collections;
using DalveRa;
using UnityEngine;

namespace SecretElixir
{
    public class RiskSoundControler : BaseSlotBehaviour
    {
        private bool started;

        private void Start()
        {
            started = true;
        }

        private void OnEnable()
        {
            // started is false until Start, and the first OnEnable comes before Start, so the
            // first enable plays nothing.
            if (started)
                SoundManager.Instance.Play("risk:start");
        }

        private IEnumerator PlayWaitSoundOnEnable()
        {
            yield return new WaitForEndOfFrame();
            SoundManager.Instance.Play("risk:wait");
        }

        public override void DoubleNextStepMessage()
        {
            SoundManager.Instance.Play("risk:wait");
        }

        public void PlayThrowSound()
        {
            SoundManager.Instance.Stop("risk:wait");
        }

        public override void DoubleWinMessage()
        {
            SoundManager.Instance.Play("risk:win");
        }
    }
}
