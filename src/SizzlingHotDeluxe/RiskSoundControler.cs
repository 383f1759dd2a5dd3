/*
 * Plays the risk game sounds in response to slot messages. Unity calls OnEnable before Start, so
 * the start sound is skipped on the first enable and plays on each later one. A next-step message
 * starts the waiting sound and PlayThrowSound stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalveRa;

namespace SizzlingHotDeluxe
{
    public class RiskSoundControler : BaseSlotBehaviour
    {
        bool started;

        private void Start()
        {
            started = true;
        }

        private void OnEnable()
        {
            if (!started) return;
            SoundManager.Instance.Play("risk:start");
        }

        IEnumerator PlayWaitSoundOnEnable()
        {
            yield return new WaitForEndOfFrame();
            SoundManager.Instance.Play("risk:wait");
        }

        public override void DoubleNextStepMessage()
        {
            SoundManager.Instance.Play("risk:wait");
        }

        /// <summary>
        /// Only stops the waiting sound that DoubleNextStepMessage starts.
        /// </summary>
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
