/*
 * Picks and plays the sound for a reel that has just stopped. If the stopped reel shows the
 * scatter symbol and a clip named scatter plus the reel number exists, that clip plays; otherwise
 * the plain stop clip plays. When the fifth reel stops, both spin loops are stopped.
 */
using UnityEngine;
using System;
using System.Linq;
using DalveRa;

namespace BookOfRa
{
    /// <summary>
    /// reel stop sound component
    /// </summary>
    public class ReelStopSound : BaseSlotBehaviour
    {
        [SerializeField]private int scatterIndex;
        private const int rowsNum = 3;

        /// <summary>
        /// reel stop message handler
        /// </summary>
        public override void StopReelMessage(int key)
        {
            // Reel symbols are stored reel by reel, three cells per reel, so reel key owns cells
            // rowsNum*key to rowsNum*key+2. For example, key 2 checks cells 6, 7 and 8.
            bool hasScatters = DalveRa.GameState.CurrentGame.ReelSymbols.GetRange(rowsNum * key, rowsNum).Count(x => x == scatterIndex) > 0;
            string reelStopEffect = "main:spinstop";
            if (hasScatters)
            {
                string reelScatterEffect = String.Format("scatter{0}", key);
                // When no clip exists for this reel, the plain stop sound is kept, so scatter
                // sounds can be defined for only some reels.
                if (SoundManager.Instance.IsClipExists(reelScatterEffect))
                {
                    reelStopEffect = reelScatterEffect;
                }
            }
            SoundManager.Instance.Play(reelStopEffect);
            // Reels are numbered from 0, so key 4 is the fifth and last reel. Its stop ends
            // whichever spin loop was playing.
            if (key == 4)
            {
                SoundManager.Instance.Stop("mainspin:loop");
                SoundManager.Instance.Stop("freegame:spin:loop");
            }
        }
    }
}
