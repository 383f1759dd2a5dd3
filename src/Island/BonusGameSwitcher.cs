using UnityEngine;

namespace Island
{
    /// <summary>
    /// Above the Island super bonus game: takes the player back from the bonus game to the reels.
    /// </summary>
    public class BonusGameSwitcher : MonoBehaviour
    {
        public void BackToMainGame()
        {
            CommonHelper.SlotController.BonusGameEnded();
        }
    }
}
