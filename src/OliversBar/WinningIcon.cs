/*
 * Overlay for one reel position with three sorting levels: 2/4 at rest, 5/6 while the win clip
 * plays, and 11/12 while framed.
 */
using UnityEngine;

namespace OliversBar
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

            gameObject.SetActive(true);

            // A clip that is already playing is not restarted.
            if (!iconAnimationPlayer.Animate)
            {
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
            gameObject.SetActive(true);
            frameRenderer.sprite = frame;
            blackBack.sortingOrder = 11;
            icon.sortingOrder = 12;
        }

        public void HideFrame()
        {
            frameRenderer.sprite = null;
            // Min drops a framed overlay back to the animated level but never raises one at the
            // rest level.
            blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 5);
            icon.sortingOrder = Mathf.Min(icon.sortingOrder, 6);
        }

        /// <summary>
        /// Full reset: the frame and sprite are cleared, the animation stops, sorting returns to
        /// rest, and the object is deactivated.
        /// </summary>
        public void Hide()
        {
            HideFrame();
            blackBack.sortingOrder = 2;
            icon.sortingOrder = 4;
            iconAnimationPlayer.Animate = false;
            iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
            gameObject.SetActive(false);
        }
    }



}
