/*
 * Plays a character's sprite clips for the super bonus game: while idle it starts a random idle
 * clip every few seconds, and PlayWin or PlayFail switch it to a chain of clips. Each chain part
 * starts from the SpriteAnimator completion event, where OnAnimationComplete matches
 * CurrentAnimation against the part fields, toggles the meat and shadow objects and plays the next
 * part. The last part of either chain schedules SuperBonusGame.CompleteGame through Invoke. Only
 * OnEnable and OnDisable set IsIdle back to true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DalveRa;

namespace Island
{
    public class SBGManAnimator : MonoBehaviour
    {
        /// <summary>
        /// Bounds in seconds for the random pause between idle clips.
        /// </summary>
        public float MinIdleActionTime = 6.0f;
        public float MaxIdleActionTime = 8.0f;

        /// <summary>
        /// Pool for idle clips; when it is empty the countdown still runs but nothing plays.
        /// </summary>
        public List<AnimationSequence> IdleActionAnimations = new List<AnimationSequence>();
        public AnimationSequence FailPart01Animation;
        public AnimationSequence FailPart02Animation;
        public AnimationSequence FailPart03Animation;
        public AnimationSequence FailPart04Animation;

        public AnimationSequence WinPart01Animation;
        public AnimationSequence WinPart02Animation;

        public GameObject Meat;
        public GameObject BigShadow;
        public GameObject SmallShadow;

        private System.Action AnimationCompleteCallback;

        private SpriteAnimator SpriteAnimator;
        /// <summary>
        /// Chain part now playing, matched by reference in OnAnimationComplete; idle clips do not
        /// change it.
        /// </summary>
        private AnimationSequence CurrentAnimation;

        private float IdleActionCoundown;
        private bool IsIdle = true;

        private SuperBonusGame SuperBonusGame;

        private void Awake()
        {
            SuperBonusGame = GetComponentInParent<SuperBonusGame>();

            SpriteAnimator = GetComponent<SpriteAnimator>();
            SpriteAnimator.EventAnimationComplete += OnAnimationComplete;

            // The first idle clip waits the midpoint of the range, 7 seconds with the defaults 6
            // and 8.
            IdleActionCoundown = (MinIdleActionTime + MaxIdleActionTime) * 0.5f;
        }

        private void OnDestroy()
        {
            SpriteAnimator.EventAnimationComplete -= OnAnimationComplete;
        }

        /// <summary>
        /// Enabling forgets the last chain part and restores the props to the state before the fail
        /// sequence: meat and big shadow shown, small shadow hidden.
        /// </summary>
        private void OnEnable()
        {
            IsIdle = true;
            CurrentAnimation = null;
            if (Meat != null)
            {
                Meat.SetActive(true);
            }
            if (BigShadow != null)
            {
                BigShadow.SetActive(true);
            }
            if (SmallShadow != null)
            {
                SmallShadow.SetActive(false);
            }
        }

        /// <summary>
        /// Disabling keeps the meat shown but hides both shadows, and leaves CurrentAnimation
        /// unchanged.
        /// </summary>
        private void OnDisable()
        {
            IsIdle = true;
            if (Meat != null)
            {
                Meat.SetActive(true);
            }
            if (BigShadow != null)
            {
                BigShadow.SetActive(false);
            }
            if (SmallShadow != null)
            {
                SmallShadow.SetActive(false);
            }
        }

        private void Update()
        {
            // The countdown pauses while a chain runs and resumes from its remaining time once
            // IsIdle is set again.
            if (IdleActionCoundown > 0.0f && IsIdle)
            {
                IdleActionCoundown -= Time.deltaTime;
                if (IdleActionCoundown <= 0.0f)
                {
                    PlayIdleAction();

                    // AnimationLength is read right after Play, so the random pause counts from
                    // the clip's end; e.g. a 2 s clip and a draw of 7 gives 9 s.
                    IdleActionCoundown = UnityEngine.Random.Range(MinIdleActionTime, MaxIdleActionTime) + SpriteAnimator.AnimationLength;
                }
            }
        }

        private void OnAnimationComplete()
        {
            // Fail chain: after part 1 the meat is gone, after part 2 the big shadow too, after
            // part 3 the small shadow appears, and part 4 ends the game.
            if (CurrentAnimation == FailPart01Animation)
            {
                Meat.SetActive(false);
                BigShadow.SetActive(true);
                SmallShadow.SetActive(false);

                CurrentAnimation = FailPart02Animation;
                SpriteAnimator.Play(CurrentAnimation.Sprites, CurrentAnimation.PingPong);
            }
            else if (CurrentAnimation == FailPart02Animation)
            {
                Meat.SetActive(false);
                BigShadow.SetActive(false);
                SmallShadow.SetActive(false);

                CurrentAnimation = FailPart03Animation;
                SpriteAnimator.Play(CurrentAnimation.Sprites, CurrentAnimation.PingPong);
            }
            else if (CurrentAnimation == FailPart03Animation)
            {
                Meat.SetActive(false);
                BigShadow.SetActive(false);
                SmallShadow.SetActive(true);

                CurrentAnimation = FailPart04Animation;
                SpriteAnimator.Play(CurrentAnimation.Sprites, CurrentAnimation.PingPong);
            }
            else if (CurrentAnimation == FailPart04Animation)
            {
                LogUtil.D(this, "FailPart04Animation");
                // Invoke looks CompleteGame up by name, so renaming that method breaks this call
                // without a compile error; after a fail the wait is one second, after a win three.
                Invoke("CompleteGame", 1.0f);
            }
            else if (CurrentAnimation == WinPart01Animation)
            {
                Meat.SetActive(false);
                BigShadow.SetActive(true);
                SmallShadow.SetActive(false);

                CurrentAnimation = WinPart02Animation;
                SpriteAnimator.Play(CurrentAnimation.Sprites, CurrentAnimation.PingPong);
            }
            else if (CurrentAnimation == WinPart02Animation)
            {
                LogUtil.D(this, "WinPart02Animation");

                Invoke("CompleteGame", 3.0f);
            }
        }

        private void CompleteGame()
        {
            SuperBonusGame.CompleteGame();
        }

        private void SelectAnimationAndPlay(List<AnimationSequence> listOfSeq)
        {
            // Integer Random.Range excludes the upper bound, so the index is 0 to Count-1;
            // PlayIdleAction keeps empty lists away.
            AnimationSequence seq = listOfSeq[UnityEngine.Random.Range(0, listOfSeq.Count)];
            SpriteAnimator.Play(seq.Sprites, seq.PingPong);
        }

        private void PlayIdleAction()
        {
            if (IdleActionAnimations.Count > 0)
            {
                SelectAnimationAndPlay(IdleActionAnimations);
            }
        }

        public void PlayWin()
        {
            // Clearing IsIdle halts the idle countdown so no idle clip is started during the
            // chain.
            IsIdle = false;
            CurrentAnimation = WinPart01Animation;
            SpriteAnimator.Play(CurrentAnimation.Sprites, CurrentAnimation.PingPong);
        }

        public void PlayFail()
        {
            IsIdle = false;
            CurrentAnimation = FailPart01Animation;
            SpriteAnimator.Play(CurrentAnimation.Sprites, CurrentAnimation.PingPong);
        }
    }
}
