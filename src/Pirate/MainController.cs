/*
 * Animates the main pirate and plays bonus start sounds. Win messages play a pistol-shot
 * animation. BonusMessage plays a barrel start sound that is stopped three seconds later, or a
 * chest start sound chosen by the count of symbol 10 on the reels. Every seven seconds Update sets
 * a random idle state on the Animator.
 */
using UnityEngine;
using System.Linq;

using DalveRa;

namespace Pirate
{
    public class MainController : BaseSlotBehaviour
    {
        const float idleTimer = 7f;

        float idleTime;

        Animator animator;

        void Awake()
        {
            ActivateListener();
            animator = GetComponent<Animator>();
        }

        public override void WinMessage( WMWinInfo info )
        {
            animator.Play( "PistolShot" );
        }

        public override void BonusMessage()
        {
            if (GameState.CurrentGame.CurrentSuperGames[0].Keyword == "superbarrel")
            { 
                SoundManager.Instance.Play("main:barrel:start");
                Invoke("StopBarrelStartSound", 3);
            }
            else
            {
                var reelSymbols = GameState.CurrentGame.ReelSymbols;
                int chestNumber = Mathf.Min(5, reelSymbols.Count(x => x == 10));
                // E.g. two symbol 10s give "main:chest:start:2"; the count is capped at 5 and can
                // be 0.
                SoundManager.Instance.Play("main:chest:start:" + chestNumber);
            }
        }
        
        void StopBarrelStartSound()
        {
            SoundManager.Instance.Stop( "main:barrel:start" );
        }

        void Update()
        {
            idleTime += Time.deltaTime;

            if ( idleTime >= idleTimer )
            {
                idleTime = 0f;
                // Integer Random.Range yields 0 to 3.
                animator.SetInteger( "IdleState", Random.Range(0, 4) );
            }
        }
    }
}
