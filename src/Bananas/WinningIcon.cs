/*
 * Controls one reel cell's win overlay: an icon animation, a black backing and a frame sprite. Its
 * sorting orders step between a base level (2/4), a win level (5/6) and a framed level (11/12).
 */
using UnityEngine;
using DalveRa;

namespace Bananas
{
    public class WinningIcon : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer frameRenderer;
        [SerializeField] private SlotAnimationPlayer iconAnimationPlayer;

        [SerializeField] private SpriteRenderer blackBack;
        [SerializeField] private SpriteRenderer icon;
        
        /// <summary>
        /// Starts the "&lt;symbol&gt;:win:overlay" clip only when nothing is already animating,
        /// then lifts the cell to order 5/6.
        /// </summary>
        public void PlayWinClip(int symbol)
        {
            if (!iconAnimationPlayer.Animate)
                iconAnimationPlayer.TryPlayClip(symbol + ":win:overlay");
            blackBack.sortingOrder = 5;
            icon.sortingOrder = 6;
        }

        public void Show()
        {
            icon.enabled = true;
            blackBack.enabled = true;
        }

        /// <summary>
        /// Raises the cell to 11/12 so that the framed cell draws above the cells at the win level.
        /// </summary>
        public void ShowFrame(Sprite frame)
        {
            frameRenderer.sprite = frame;
            blackBack.sortingOrder = 11;
            icon.sortingOrder = 12;
        }

        public void HideFrame()
        {
            frameRenderer.sprite = null;
            // Min drops a framed cell back to 5/6 but never raises a cell that is still at base
            // 2/4.
            blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 5);
            icon.sortingOrder = Mathf.Min(icon.sortingOrder, 6);
        }

        /// <summary>
        /// Returns the cell to base order, stops the animation and clears its sprite.
        /// </summary>
        public void Hide()
        {
            HideFrame();
            blackBack.sortingOrder = 2;
            icon.sortingOrder = 4;
            iconAnimationPlayer.Animate = false;
            iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
        }
    }
}
