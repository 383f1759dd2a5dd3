using UnityEngine;

namespace DalveRa
{
    /// <summary>
    /// What a slot scene says about its slot, on the object tagged SlotContainer: the icon of each
    /// symbol (icons[symbol - 1]), the cells of each pay line (linesIndex[line - 1], one bit per
    /// cell, cell = reel * 3 + row), the pause between shown win lines and the reels' speed, and
    /// the bonus games it has (their keywords, as the spin reply flags them).
    /// </summary>
    public class CurrentSlotInfo : MonoBehaviour
    {
        public Sprite[] icons;
        public int[] linesIndex;
        public float lineDelay = 1f;
        public float slotSpeed = 20f;
        public BonusGameData[] bonusGames = new BonusGameData[0];
    }
}
