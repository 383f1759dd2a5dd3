/*
 * Plays the risk-game sounds: a start cue when re-enabled, a wait loop for each step, a win cue,
 * and stopping the wait loop when a throw begins.
 */
using System.Collections;
using System.Collections.Generic;
using DalveRa;
using UnityEngine;

namespace OliversBar
{
    public class RiskSoundControler : BaseSlotBehaviour
    {

        /// <summary>
        /// Unity runs OnEnable before Start on the first activation, so the start cue plays only on
        /// later re-enables.
        /// </summary>
        bool started = false;
        // Use this for initialization
        private void Start()
        {
            started = true;
        }

        private void OnEnable()
        {
            if (started)
            {
                SoundManager.Instance.Play("risk:start");
            }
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
