/*
 * Runs the door bonus round: the player picks left or right, the choice goes to the server, and
 * the reply decides whether the bear wins or loses. On enable it resets the bear, warp and labels,
 * records the current Win total and starts repeating idle and arrow-blink invokes. On a win it
 * hands Score and Coef to a BonusWinAnimation and broadcasts the win-animation event, while Update
 * mirrors the falling Coef into the chosen side's label. Each outcome ends in EndGame, after a
 * delay or at once on request failure, which swaps to the safe view and notifies the slot
 * controller.
 */
using System.Collections;
using UnityEngine;
using DalveRa;

namespace SweetLife
{
    public class DoorController : BaseSlotBehaviour
    {
        [SerializeField]
        private GameObject doorRoot;
        [SerializeField]
        private GameObject safeRoot;
        /// <summary>
        /// Local warp positions: x for each side, and y for the lowered start and the raised end.
        /// </summary>
        private const float leftWarpPos = -1.1f;
        private const float rightWarpPos = 1.1f;
        private const float downWarpPos = -1.45f;
        private const float upWarpPos = -0.2f;
        [SerializeField]
        private Animator bear;
        [SerializeField]
        private Transform warpRoot;
        [SerializeField]
        private Animator warp;
        [SerializeField]
        private GameObject arrows;
        [SerializeField]
        private UILabel rightScore;
        [SerializeField]
        private UILabel leftScore;
        private bool win;
        private bool left;
        private bool choiceIsMade;
        [SerializeField]
        private BonusWinAnimation winScore;
        private double initScore;

        private string[] bearIdleStates = new string[] { "Breathing", "CloseEyes", "Tongue", "Scratch", "ToLeft", "ToRight" };


        private void OnEnable()
        {
            // Idle plays every 7 seconds after a 3-second delay; OnDisable cancels all invokes.
            InvokeRepeating("ProcessIdle", 3f, 7f);
            bear.SetTrigger("Reset");
            bear.SetBool("Win", false);
            bear.SetBool("Lose", false);
            // The warp starts on the right, mirrored by negative x scale; WarpToLeft restores
            // normal scale.
            WarpToRight();
            win = false;
            // Win total before the bonus; a win writes it back so the counter adds on top of it.
            initScore = CommonHelper.SlotMenuInfoBar.Win;
            choiceIsMade = false;
            rightScore.text = string.Empty;
            leftScore.text = string.Empty;

            InvokeRepeating("SwitchArrowsState", 1f, 1f);
        }

        private void OnDisable()
        {
            CancelInvoke();
        }

        private void Update()
        {
            if (win)
            {
                if (left)
                {
                    leftScore.text = winScore.Coef.ToString();
                }
                else
                {
                    rightScore.text = winScore.Coef.ToString();
                }
            }
        }

        private void SwitchArrowsState()
        {
            arrows.SetActive(!arrows.activeSelf);
        }

        private void WarpToRight()
        {
            warpRoot.localScale = new Vector3(-1, 1, 1);
            warpRoot.localPosition = new Vector3(rightWarpPos, downWarpPos, 0);
        }

        private void WarpToLeft()
        {
            warpRoot.localScale = Vector3.one;
            warpRoot.localPosition = new Vector3(leftWarpPos, downWarpPos, 0);
        }

        private void StartWaprMoveUp()
        {
            StartCoroutine(WarpMoveUp());
        }

        private IEnumerator WarpMoveUp()
        {
            // Rises 1.25 units per second until it reaches upWarpPos; from -1.45 to -0.2 is 1.25
            // units, so about one second.
            while (warpRoot.localPosition.y < upWarpPos)
            {
                Vector3 pos = warpRoot.localPosition;
                pos.y += 1.25f * Time.deltaTime;
                warpRoot.localPosition = pos;
                yield return new WaitForEndOfFrame();
            }
        }

        private void ProcessIdle()
        {
            int r = Random.Range(0, bearIdleStates.Length);
            bear.Play(bearIdleStates[r]);
        }

        public void LeftTouch()
        {
            // Only the first touch counts until the next enable resets choiceIsMade.
            if (choiceIsMade)
            {
                return;
            }
            choiceIsMade = true;
            // Only the left choice moves the warp, since it already stands on the right.
            left = true;
            WarpToLeft();
            Request();
        }

        public void RightTouch()
        {
            if (choiceIsMade)
            {
                return;
            }
            choiceIsMade = true;
            left = false;
            Request();
        }

        private void EndGame()
        {
            safeRoot.SetActive(true);
            doorRoot.SetActive(false);
            CommonHelper.SlotController.BonusGameEnded();
        }

        private void Win()
        {
            bear.SetBool("Win", true);
        }

        private void SetScore()
        {
            win = true;
            winScore.Score = GameState.BonusGame.Score;
            winScore.Coef = GameState.BonusGame.Coef;
            // The counter starts one second later through a broadcast, not through a direct call.
            Invoke("PlayScoreAnimaiton", 1f);
        }

        private void PlayScoreAnimaiton()
        {
            EventMessenger.Broadcast(EventMessenger.EVENT_PLAY_WIN_ANIMATION);
        }

        private void Lose()
        {
            Invoke("StartWaprMoveUp", 1.1f);
            bear.SetBool("Lose", true);
        }

        private void Request()
        {
            // Arrow blinking stops once a choice is sent.
            arrows.SetActive(false);
            CancelInvoke("SwitchArrowsState");

            // Timeline after the reply: open sound at 1.2s, win or lose sound at 2s, the score
            // counter at 3s on a win, and EndGame at 5s in both cases.
            System.Action onResponse = delegate ()
            {
                CancelInvoke("ProcessIdle");
                Invoke("PlayOpenSound", 1.2f);
                bear.Play(left ? "ToLeft" : "ToRight");
                // Any non-zero bonus score counts as a win.
                if (GameState.BonusGame.Score != 0)
                {
                    Win();
                    CommonHelper.SlotMenuInfoBar.Win = initScore;
                    Invoke("PlayWinSound", 2f);

                    Invoke("SetScore", 3f);
                    Invoke("EndGame", 5f);
                }
                else
                {
                    Lose();
                    Invoke("PlayLoseSound", 2f);

                    Invoke("EndGame", 5f);
                }
            };

            // On failure every pending invoke is cancelled and the round ends at once.
            ServerHelper.DoorBonusGame(onResponse, delegate ()
            {
                CancelInvoke();
                EndGame();
            }, "door");
        }

        private void PlayOpenSound()
        {
            SoundManager.Instance.Play("bonus:open");
        }

        private void PlayWinSound()
        {
            SoundManager.Instance.Play("bonus:door:win");
        }

        private void PlayLoseSound()
        {
            SoundManager.Instance.Play("bonus:buzz");
        }
    }
}
