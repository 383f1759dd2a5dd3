/*
 * Plays the risk-game sounds: the waiting sound on each new double step, and a stop of it plus the
 * open sound when PlayThrowSound is called. It also plays a win or lose sound 1.6 seconds after
 * the matching double result message.
 */
using UnityEngine;
using System.Collections;

using DalveRa;

namespace Pirate
{
    public class Shaker : BaseSlotBehaviour
    {
        bool start;

        void OnEnable()
        {
            LogUtil.D( "[Shaker] start => " + start );
        }

        IEnumerator PlayWaitSoundOnEnable()
        {
            yield return new WaitForEndOfFrame();
            SoundManager.Instance.Play( "risk:wait" );
        }

        public override void DoubleNextStepMessage()
        {
            SoundManager.Instance.Play( "risk:wait" );
        }

        public void PlayThrowSound()
        {
            SoundManager.Instance.Stop( "risk:wait" );
            SoundManager.Instance.Play( "risk:open" );
        }

        public override void DoubleWinMessage()
        {
            // Invoke calls Win by name 1.6 s later.
            Invoke("Win", 1.6f);
        }

        public override void DoubleLoseMessage()
        {
            Invoke("Lose", 1.6f);
        }

        void Win()
        {
			SoundManager.Instance.Play( "risk:win" );
        }

        void Lose()
        {
			SoundManager.Instance.Play( "risk:lose" );
        }
    }
}
