/*
 * Runs the hive-picking bonus round: the player taps a hive, the bear hides, crawls under it, and
 * a server request decides the outcome. OnTouch accepts each hive once and blocks input until
 * PrepareNextChoice; beehives keeps the picks in order, and its last entry is the hive being
 * animated. The success callback schedules win or lose animations with Invoke delays and then
 * re-enables choice, switches to the door game, or ends the round when no lives remain. A failed
 * request cancels everything and ends the round.
 */
using System;
using System.Collections.Generic;
using DalveRa;
using UnityEngine;

namespace SweetLife
{
    public class SafeController : BaseSlotBehaviour
    {
        [SerializeField]
        private Animator bearPeeps;
        private GameObject bearPeepsGameObject;

        [SerializeField]
        private Animator bearCrawls;
        private Transform bearCrawlsTransform;
        private GameObject bearCrawlsGameObject;

        [SerializeField]
        private Animator[] hives;

        [SerializeField]
        private GameObject DoorRoot;
        [SerializeField]
        private GameObject SafeRoot;

        [SerializeField]
        private SpriteRenderer shadow;
        [SerializeField]
        private Sprite[] shadowSprites;

        private bool blockedUI;
        /// <summary>
        /// Info bar win value taken when the round is enabled; written back after each server
        /// answer.
        /// </summary>
        private double startScore;
        private List<SafeBeehive> beehives;

        #region Built-in
        void Awake()
        {
            ActivateListener();
            bearCrawlsTransform = bearCrawls.transform;
            bearCrawlsGameObject = bearCrawls.gameObject;
            bearPeepsGameObject = bearPeeps.gameObject;
        }

        void OnEnable()
        {
            ResetState();
            if (CommonHelper.SlotMenuInfoBar != null)
            {
                startScore = CommonHelper.SlotMenuInfoBar.Win;
            }
            // Scores of the previous round's hives are cleared before the list is replaced, so
            // re-entering starts with no picks.
            if (beehives != null)
            {
                foreach (var beehive in beehives)
                {
                    beehive.ResetScore();
                }
            }
            beehives = new List<SafeBeehive>();
            PrepareNextChoice();
        }
        #endregion

        private void ResetState()
        {
            bearCrawls.SetTrigger("Reset");
            bearPeeps.SetTrigger("Reset");
            for (int i = 0; i < hives.Length; i++)
            {
                hives[i].SetTrigger("Reset");
            }
        }
        /// <summary>
        /// Idle clips, one chosen at random every 2 s while the game waits for a pick.
        /// </summary>
        string[] bearIdleStates = new string[] { "CloseEye", "CloseEyes", "Indicate", "Scratch" };

        private void ProcessIdle()
        {
            var i = UnityEngine.Random.Range(0, bearIdleStates.Length);
            bearPeeps.Play(bearIdleStates[i]);
        }

        public void OnTouch(SafeBeehive beehive)
        {
            // Ignored while a pick is in progress or for a hive already chosen; the 0.2 s delay
            // lets the hiding clip start before the bear moves.
            if (blockedUI || beehives.Contains(beehive))
            {
                return;
            }
            CancelInvoke("ProcessIdle");
            beehives.Add(beehive);
            blockedUI = true;
            bearPeeps.Play("Hiding");
            Invoke("MoveBearAndRequest", 0.2f);
        }

        private void PrepareNextChoice()
        {
            bearPeepsGameObject.SetActive(true);
            bearCrawlsGameObject.SetActive(false);
            shadow.sprite = null;
            blockedUI = false;
            InvokeRepeating("ProcessIdle", 0, 2f);
        }

        private void MoveBearAndRequest()
        {
            bearCrawlsGameObject.SetActive(true);
            bearPeepsGameObject.SetActive(false);
            SetBearInPositions(beehives[beehives.Count - 1]);
            Request();
        }

        public void SetBearInPositions(SafeBeehive beehive)
        {
            // Only x is copied from the hive; the shadow array is indexed by the hive's index, so
            // it needs an entry for every index used.
            shadow.sprite = shadowSprites[beehive.GetIndex()];
            var pos = bearCrawlsTransform.localPosition;
            pos.x = beehive.Position.x;
            bearCrawlsTransform.localPosition = pos;
        }

        private void PlayBeehiveWinAnimation()
        {
            beehives[beehives.Count - 1].PlayWin(GameState.BonusGame.Score, GameState.BonusGame.Coef);
        }

        private void PlayBeehiveLoseAnimation()
        {
            beehives[beehives.Count - 1].PlayLose();
        }

        private void LoadDoor()
        {
            DoorRoot.SetActive(true);
            SafeRoot.SetActive(false);
        }
        private void EndGame()
        {
            CommonHelper.SlotController.BonusGameEnded();
        }
        private void Request()
        {
            // A non-zero score counts as a win. A loss with zero lives plays the score animation
            // at 2 s and ends at 7 s; any other loss prepares the next choice at 2.3 s.
            Action onSuccess = () =>
           {
               Invoke("PlayHitSound", 0.2f);
               if (GameState.BonusGame.Score != 0)
               {
                   Invoke("PrepareNextChoice", 2.3f);
                   bearCrawls.Play("Win");
                   Invoke("PlayBeehiveWinAnimation", 0.5f);
                   Invoke("PlayWinSound", 1.5f);
                   // The door game starts the score animation at 2 s and switches roots at 8 s;
                   // the next choice is not prepared.
                   if (GameState.BonusGame.StartDoorGame)
                   {
                       CancelInvoke("ProcessIdle");
                       CancelInvoke("PrepareNextChoice");
                       Invoke("StartScoreAnimation", 2f);
                       Invoke("LoadDoor", 8f);
                   }
               }
               else
               {
                   bearCrawls.Play("Lose");
                   Invoke("PlayLoseSound", 0.5f);
                   Invoke("PlayBeehiveLoseAnimation", 0.5f);
                   if (GameState.BonusGame.Lives == 0)
                   {
                       CancelInvoke("ProcessIdle");
                       Invoke("StartScoreAnimation", 2f);
                       Invoke("EndGame", 7f);
                   }
                   else
                   {
                       Invoke("PrepareNextChoice", 2.3f);
                   }
               }
               // Runs right after scheduling, before any delayed animation, so the bar returns to
               // the value it had when the round started.
               CommonHelper.SlotMenuInfoBar.Win = startScore;
           };
            Action onFailed = () =>
            {
                // Clears all pending Invokes, including the idle loop, before ending.
                CancelInvoke();
                EndGame();
            };

            ServerHelper.SafeBonusGame(onSuccess, onFailed, "safe");
        }

        private void StartScoreAnimation()
        {
            EventMessenger.Broadcast(EventMessenger.EVENT_PLAY_WIN_ANIMATION);
        }

        private void PlayHitSound()
        {
            SoundManager.Instance.Play("bonus:hit");
        }

        private void PlayWinSound()
        {
            SoundManager.Instance.Play("bonus:win");
        }

        private void PlayLoseSound()
        {
            SoundManager.Instance.Play("bonus:buzz");
        }
    }
}
