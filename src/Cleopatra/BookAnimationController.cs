using UnityEngine;

namespace Cleopatra
{
    /// <summary>
    /// Cleopatra's book, opened by a click on a scatter before a free game: it shows the free
    /// spins won, then (when the free game has one) the bonus symbol. Its clip ends with an
    /// animation event that calls ShowIconComplete, which lets the decor go on.
    /// </summary>
    public class BookAnimationController : MonoBehaviour
    {
        [SerializeField] private ReelsDecor reelsDecor;
        [SerializeField] private Animator animator;
        [SerializeField] private UILabel countLabel;
        [SerializeField] private SpriteRenderer iconRenderer;
        /// <summary>
        /// The symbols' pictures in the book, symbol 1 first.
        /// </summary>
        [SerializeField] private Sprite[] icons;

        private bool showingCount;

        /// <summary>
        /// With isFreeSpinCount the book shows the number of free spins (symbol), otherwise the
        /// picture of the bonus symbol.
        /// </summary>
        public void ShowIcon(bool isFreeSpinCount, int symbol)
        {
            showingCount = isFreeSpinCount;
            countLabel.text = isFreeSpinCount ? symbol.ToString() : string.Empty;
            iconRenderer.sprite = isFreeSpinCount ? null : icons[symbol - 1];
            animator.SetTrigger(isFreeSpinCount ? "Count" : "Icon");
        }

        /// <summary>
        /// The animation event at the end of the book's clip.
        /// </summary>
        public void ShowIconComplete()
        {
            if (showingCount)
            {
                reelsDecor.EndFirstStepAnimation();
            }
            else
            {
                reelsDecor.EndSecondStepAnimation();
            }
        }
    }
}
