/*
 * Represents one selectable hive in the bonus round: it keeps its starting local position and
 * inspector index for the controller, plays win or lose clips, and shows its multiplier label one
 * second after a win. The label text is refreshed every frame from the score animation's
 * coefficient and is hidden each time the object is enabled.
 */
using UnityEngine;

namespace SweetLife
{
    public class SafeBeehive : MonoBehaviour
    {
        public Vector3 Position { get; private set; }

        [SerializeField]
        private int index;

        private Animator animator;

        [SerializeField]
        private UILabel score;

        [SerializeField]
        private BonusWinAnimation scoreAnimation;

        #region Built-in

        void Start()
        {
            // Captured in Start, so it holds the layout position before any animation moves the
            // hive.
            Position = this.transform.localPosition;
            animator = GetComponent<Animator>();
        }
        void OnEnable()
        {
            score.gameObject.SetActive(false);
        }
        #endregion

        public void ResetScore()
        {
            scoreAnimation.Score = 0d;
            scoreAnimation.Coef = 0;
        }

        public int GetIndex()
        {
            return index;
        }

        public void PlayWin(double score, int coef)
        {
            scoreAnimation.Score = score;
            scoreAnimation.Coef = coef;

            animator.Play("Win");
            Invoke("ActivateScore", 1f);
        }
        void Update()
        {
            score.text = scoreAnimation.Coef + "";
        }
        void ActivateScore()
        {
            score.gameObject.SetActive(true);
        }
        public void PlayLose()
        {
            animator.Play("Lose");
        }
    }
}
