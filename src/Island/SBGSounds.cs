/*
 * Plays a win or lose sound each time the parent SuperBonusGame reports a selected line; only the
 * win flag picks the sound key, and the line number is ignored.
 */
using UnityEngine;

namespace Island
{
    public class SBGSounds : MonoBehaviour
    {
        private SuperBonusGame SuperBonusGame;

        private void Awake()
        {
            SuperBonusGame = GetComponentInParent<SuperBonusGame>();
            SuperBonusGame.EventLineSelected += OnLineSelected;
        }

        private void OnDestroy()
        {
            SuperBonusGame.EventLineSelected -= OnLineSelected;
        }

        public void OnLineSelected(int line, bool win)
        {
            DalveRa.SoundManager.Instance.Play("sbonus:" + (win ? "win" : "lose"));
        }
    }
}
