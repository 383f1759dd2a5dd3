/*
 * Plays a sound as each reel stops. A reel showing the scatter symbol plays its own "scatterN"
 * clip when the sound manager has one, and otherwise the generic stop sound. Stopping reel index 4
 * also ends both spin loops.
 */
using System.Linq;
using UnityEngine;
using DalveRa;

namespace Cleopatra
{
    public class ReelStopSound : BaseSlotBehaviour
    {
        [SerializeField]
        private int scatterIndex;

        private const int rowsNum = 3;

        public override void StopReelMessage(int key)
        {
            // Each reel owns three consecutive ReelSymbols entries; for key 2 this checks indices
            // 6, 7 and 8.
            bool scatter = GameState.CurrentGame.ReelSymbols.GetRange(rowsNum * key, rowsNum).Count(x => x == scatterIndex) > 0;

            string sound = "main:spinstop";

            if (scatter)
            {
                string clipName = string.Format("scatter{0}", key);
                if (SoundManager.Instance.IsClipExists(clipName))
                {
                    sound = clipName;
                }
            }
            SoundManager.Instance.Play(sound);

            if (key == 4)
            {
                SoundManager.Instance.Stop("mainspin:loop");
                SoundManager.Instance.Stop("freegame:spin:loop");
            }
        }
    }
}
