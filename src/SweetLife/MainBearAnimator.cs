/*
 * Drives the main screen bear: a random idle animation every 7 seconds while enabled, and an
 * eating animation on each win that delays idles. On a bonus it plays a start sound and stops it
 * after 3 seconds.
 */
using UnityEngine;
using DalveRa;

namespace SweetLife
{
    public class MainBearAnimator : BaseSlotBehaviour
    {
        Animator bear;

        private string[] bearIdleStates = new string[] { "Scratch", "PullEar", "Yawn", "SwingLeg" };

        private void Start()
        {
            bear = GetComponent<Animator>();
        }


        private void OnEnable()
        {
            InvokeRepeating("ProcessIdle", 3f, 7f);
        }

        private void OnDisable()
        {
            CancelInvoke();
        }

        private void ProcessIdle()
        {
            int r = Random.Range(0, bearIdleStates.Length);
            bear.Play(bearIdleStates[r]);
        }

        public override void WinMessage(WMWinInfo info)
        {
            CancelInvoke("ProcessIdle");
            bear.Play("Eating");
            // Idles resume 9 seconds after the win, then repeat every 7.
            InvokeRepeating("ProcessIdle", 9f, 7f);
        }

        public override void BonusMessage()
        {
            SoundManager.Instance.Play("main:bonus:start");
            Invoke("StopBonusStartSound", 3f);
        }

        private void StopBonusStartSound()
        {
            SoundManager.Instance.Stop("main:bonus:start");
        }
    }
}
