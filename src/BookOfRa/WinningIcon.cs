/*
 * One overlay over a reel cell. It plays the cell's win, tunnel or free-game clip and draws a line
 * frame. Sorting orders set the layers: 2 and 4 at rest, 5 and 6 while animating, and 11 and 12
 * while framed. HideFrame lowers framed cells back to the animating layer, and Hide resets
 * everything and deactivates the object.
 */
using UnityEngine;

namespace BookOfRa
{
    public class WinningIcon : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer frameRenderer;
        [SerializeField] private SlotAnimationPlayer iconAnimationPlayer;
        [SerializeField] private SpriteRenderer blackBack;
        [SerializeField] private SpriteRenderer icon;

        public void PlayWinClip(int symbol)
        {
            gameObject.SetActive(true);
            // A clip already playing is not restarted, so repeated wins on a cell keep one
            // continuous animation.
            if (!iconAnimationPlayer.Animate)
            {
                iconAnimationPlayer.TryPlayClip(symbol + ":win:overlay");
            }
            blackBack.sortingOrder = 5;
            icon.sortingOrder = 6;
        }

        public void PlayTunnelClip()
        {
            gameObject.SetActive(true);
            iconAnimationPlayer.TryPlayClip("tunnel");
            blackBack.sortingOrder = 5;
            icon.sortingOrder = 6;
        }

        public void Show()
        {
            icon.enabled = true;
            blackBack.enabled = true;
        }

        /// <summary>
        /// The static icon and backdrop are hidden so only the free-game clip shows. Show turns
        /// them back on.
        /// </summary>
        public void PlayFreeGameClip(int symbol)
        {
            gameObject.SetActive(true);
            iconAnimationPlayer.TryPlayClip(symbol + ":freegame");
            icon.enabled = false;
            blackBack.enabled = false;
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
            // Taking the minimum lowers a framed cell to 5 and 6 but leaves a resting cell at 2
            // and 4.
            blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 5);
            icon.sortingOrder = Mathf.Min(icon.sortingOrder, 6);
        }

        public void Hide()
        {
            HideFrame();
            blackBack.sortingOrder = 2;
            icon.sortingOrder = 4;
            iconAnimationPlayer.Animate = false;
            // The player's sprite is cleared so the last animation frame does not remain when the
            // overlay is next shown.
            iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
            gameObject.SetActive(false);
        }
    }
}
