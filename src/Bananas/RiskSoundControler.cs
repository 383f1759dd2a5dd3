/*
 * Plays the risk-game sounds: the start sound when the object is re-enabled, the wait loop after
 * each next step, and the win sound on a double win.
 */
using System.Collections;
using UnityEngine;
using DalveRa;

namespace Bananas
{
    public class RiskSoundControler : BaseSlotBehaviour
    {
        /// <summary>
        /// Stays false until Start, so the first OnEnable (which Unity runs before Start) plays
        /// nothing; only later enables play the start sound.
        /// </summary>
        private bool started = false;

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

        /// <summary>
        /// Only stops the wait sound; it plays no throw sound itself.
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
