/*
 * Controls one reel cell's winning overlay: a frame sprite, an icon animation and a dark backing,
 * ranked by sorting order. PlayWinClip raises backing and icon to 5 and 6, and ShowFrame lifts
 * them to 11 and 12. HideFrame drops them back to no higher than 5 and 6, and Hide returns them to
 * the base 2 and 4 and stops the animation.
 */
using UnityEngine;

using DalveRa;

namespace SizzlingHotDeluxe
{
    public class WinningIcon : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer frameRenderer;
        [SerializeField]
        private SlotAnimationPlayer iconAnimationPlayer;
        [SerializeField]
        private SpriteRenderer blackBack;
        [SerializeField]
        private SpriteRenderer icon;

        public void PlayWinClip(int symbol)
        {
            if (!iconAnimationPlayer.Animate)
            {
                // The clip name is the symbol id plus ":win:overlay"; an animation already playing
                // is not restarted.
                iconAnimationPlayer.TryPlayClip(symbol + ":win:overlay");
            }
            blackBack.sortingOrder = 5;
            icon.sortingOrder = 6;
        }

        public void Show()
        {
            icon.enabled = true;
            blackBack.enabled = true;
        }

        public void ShowFrame(Sprite frame)
        {
            frameRenderer.sprite = frame;
            blackBack.sortingOrder = 11;
            icon.sortingOrder = 12;
        }

        public void HideFrame()
        {
            frameRenderer.sprite = null;
            // Min keeps lower orders, so an icon that was never animated stays at its base order.
            blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 5);
            icon.sortingOrder = Mathf.Min(icon.sortingOrder, 6);
        }
        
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
