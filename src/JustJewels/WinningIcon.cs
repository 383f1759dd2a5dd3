/*
 * Controls the overlay at one symbol position: its win animation, its frame sprite and the sorting
 * order of its icon and dark backing.
 */
using UnityEngine;

namespace JustJewels
{
    public class WinningIcon : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer frameRenderer;
        [SerializeField] private SlotAnimationPlayer iconAnimationPlayer;
        [SerializeField] private SpriteRenderer blackBack;
        [SerializeField] private SpriteRenderer icon;

        public void PlayWinClip( int symbol )
        {
            // A clip that is already running is not restarted; the key joins the symbol id with
            // win and overlay, e.g. 3:win:overlay.
            if (!iconAnimationPlayer.Animate)
            {
                iconAnimationPlayer.TryPlayClip(symbol + ":" + "win" + ":" + "overlay");
            }
            
            // Sorting orders come in pairs: 5/6 while animating, 11/12 while framed, 2/4 when
            // hidden; HideFrame caps them at 5/6 without raising hidden icons from 2/4.
            blackBack.sortingOrder = 5;
            icon.sortingOrder = 6;
        }

        public void Show()
        {
            icon.enabled = true;
            blackBack.enabled = true;
        }

        public void ShowFrame( Sprite frame )
        {
            frameRenderer.sprite = frame;
            blackBack.sortingOrder = 11;
            icon.sortingOrder = 12;
        }

        public void HideFrame()
        {
            frameRenderer.sprite = null;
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
