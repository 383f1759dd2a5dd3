/*
 * Animates a double-or-nothing round in which the bear picks the left (red) or right (black) side.
 * A click stores the side and stops the blinking arrows; when a win or lose message arrives, both
 * paths call SetResult with the current game's win flag, which schedules touch, sound, tree or
 * fall animations through Invoke delays. DoubleNextStepMessage clears the result flags and
 * restarts the arrow blinking. OnEnable resets positions and animations, and OnDisable cancels
 * every pending Invoke.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalveRa;

namespace SweetLife
{
    public class RedBlackAnimator : RedBlackAnimatorBase
    {
        [SerializeField]
        private GameObject arrows;

        [SerializeField]
        private DoubleTreeAnimator tree;

        [SerializeField]
        private Animator bear;

        [SerializeField]
        private Animator leftBeehave;

        [SerializeField]
        private Animator rightBeehave;

        [SerializeField]
        private Animator Leaves;
        private GameObject leavesObject;

        [SerializeField]
        private InfoBoxDouble infoBoxDouble;

        private Transform bearTransform;

        /// <summary>
        /// True for the red, left side; set by the click handlers and read when the result plays.
        /// </summary>
        private bool red;
        /// <summary>
        /// Read when the result plays, not when the side is chosen; the side only selects which
        /// clips and hive animate.
        /// </summary>
        private bool isWin { get { return GameState.CurrentGame.IsDoubleWin; } }
        private bool enabledSelf;

        private void Awake()
        {
            ActivateListener();
            bearTransform = bear.transform;
            leavesObject = Leaves.gameObject;
        }
        private void SwitchArrowsState()
        {
            arrows.SetActive(!arrows.activeSelf);
        }
        #region Built-in

        /// <summary>
        /// Puts the bear back at y = 0 after an earlier fall and shows the arrows again.
        /// </summary>
        void OnEnable()
        {
            enabledSelf = true;
            var pos = bearTransform.position;
            pos.y = 0;
            bearTransform.position = pos;
            arrows.SetActive(true);
            Leaves.gameObject.SetActive(false);
            if (tree != null)
            {
                tree.SetStartPosition();
            }
            ResetState();
        }

        public override void DoubleWinMessage()
        {
            if (red)
            {
                RedThrow();
            }
            else
            {
                BlackThrow();
            }
        }

        public override void DoubleLoseMessage()
        {
            if (red)
            {
                RedThrow();
            }
            else
            {
                BlackThrow();
            }
        }
        private void OnDisable()
        {
            enabledSelf = false;
            CancelInvoke();
        }

        #endregion

        /// <summary>
        /// Win timeline: hit sound at 0.2 s, win sound at 1 s, tree move at 2.5 s. Loss timeline:
        /// hit at 0.2 s, hive at 0.5 s, buzz at 0.7 s, fall at 2.5 s, leaves at 2.7 s. The side
        /// picks the touch clip, e.g. red plays LeftTouch.
        /// </summary>
        private void SetResult(bool win)
        {
            var side = red ? "Left" : "Right";
            bear.Play(side + "Touch");
            Invoke("PlayHitSound", 0.2f);
            if (win)
            {
                Invoke("PlayWinSound", 1f);
                bear.SetBool("Win", true);
                Invoke("TreeMove", 2.5f);
            }
            else
            {
                bear.SetBool("Lose", true);
                Invoke("PlayLoseSound", 0.7f);
                Invoke("StartLoseBeehaveAnimations", 0.5f);
                Invoke("BearFall", 2.5f);
                Invoke("LeavesAnimation", 2.7f);
            }
        }
        /// <summary>
        /// Returns no sprite; the outcome is shown through animation only.
        /// </summary>
        public override Sprite RedThrow()
        {
            SetResult(isWin);
            return null;
        }

        public override Sprite BlackThrow()
        {
            SetResult(isWin);
            return null;
        }

        private void TreeMove()
        {
            tree.Move();
        }

        private void StartLoseBeehaveAnimations()
        {
            var animator = red ? leftBeehave : rightBeehave;
            animator.Play("Lose");
        }
        private void LeavesAnimation()
        {
            leavesObject.SetActive(true);
            Leaves.Play("Leaves");
        }
        /// <summary>
        /// The start delay is 3 s while enabled and 1 s otherwise; the arrows then toggle every
        /// second until a choice cancels the repeat.
        /// </summary>
        public override void DoubleNextStepMessage()
        {
            bear.SetBool("Win", false);
            bear.SetBool("Lose", false);
            leavesObject.SetActive(false);
            var time = 1f;
            if (enabledSelf)
            {
                time = 3f;
                bear.SetBool("Win", false);
            }
            InvokeRepeating("SwitchArrowsState", time, 1f);
        }
        public override void ResetState()
        {
            bear.Play("Static");
            leftBeehave.SetTrigger("Reset");
            rightBeehave.SetTrigger("Reset");
        }
        private void BearFall()
        {
            StartCoroutine(Fall());
        }
        /// <summary>
        /// Moves the bear down 3 units per second until it is below -3, so from y = 0 the fall
        /// takes about one second at any frame rate.
        /// </summary>
        private IEnumerator Fall()
        {
            while (bearTransform.position.y > -3f)
            {
                yield return new WaitForEndOfFrame();
                var pos = bearTransform.position;
                pos.y -= 3f * Time.deltaTime;
                bearTransform.position = pos;
            }
        }

        #region MouseClick
        public void RedChoise()
        {
            red = true;
            OnMadeChoice();
        }

        public void BlackChoise()
        {
            red = false;
            OnMadeChoice();
        }
        /// <summary>
        /// Only the arrow blinking is cancelled; any other pending Invokes keep running.
        /// </summary>
        private void OnMadeChoice()
        {
            CancelInvoke("SwitchArrowsState");
            arrows.SetActive(false);
            infoBoxDouble.ResetState();
        }
        #endregion


        private void PlayHitSound()
        {
            SoundManager.Instance.Play("risk:hit");
        }

        private void PlayLoseSound()
        {
            SoundManager.Instance.Play("risk:buzz");
        }

        private void PlayWinSound()
        {
            SoundManager.Instance.Play("risk:win");
        }

        private void PlayNextSound()
        {
            SoundManager.Instance.Play("risk:next");
        }
    }
}
