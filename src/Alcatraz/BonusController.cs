/*
 * Runs a two-stage bonus round: a rock stage where the prisoner is moved under one of five rocks
 * and GameState.BonusGame decides whether a barrier level falls or a life is lost, then a raft
 * stage where the player picks left or right on each raft detail. OnEnable resets both stages and
 * shows only the rock stage. Control moves through Invoke timers and coroutines, with Invoke
 * callbacks named by string, so renaming one of those private methods breaks its timer without a
 * compile error. _winCoef holds the current pick's win in multiples of the total bet and
 * _winCoefFull the banked total; WinApply moves the first into the second, and EndCoroutine pays
 * the banked total out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalveRa;

namespace Alcatraz
{
    // Game specific bonus logic
    public class BonusController: MonoBehaviour
    {
        /// <summary>
        /// Horizontal spacing between rock lines in local units; SetLine multiplies it by the
        /// line's offset from the middle line.
        /// </summary>
        private const float prisonerLineDelta = 0.6f;
        [SerializeField] private GameObject bonusContainer;

        // Bonus logic
        [SerializeField] private GameObject shovel;
        /// <summary>
        /// The ghost appears only when the last life is lost and no door game follows.
        /// </summary>
        [SerializeField] private Animator ghost;
        [SerializeField] private Animator blockage;
        [SerializeField] private GameObject barrier;
        /// <summary>
        /// BonusLineWin takes these down in the order 1, 2, 3, so the first one still active shows
        /// how far the player has got.
        /// </summary>
        [SerializeField] private GameObject barrierLevel1;
        [SerializeField] private GameObject barrierLevel2;
        [SerializeField] private GameObject barrierLevel3;
        [SerializeField] private Transform prisonerTransform;
        [SerializeField] private Animator prisonerAnimator;
        [SerializeField] private SpriteRenderer prisonerSprite;
        [SerializeField] private Animator rocks;
        /// <summary>
        /// Click targets for the rocks; they are all switched off while a pick is being resolved.
        /// </summary>
        [SerializeField] private List<Collider> rocksColliders;

        // Super bonus logic
        [SerializeField] private GameObject superBonusContainer;
        [SerializeField] private UILabel bonusInfo;
        [SerializeField] private UILabel superBonusInfo;
        /// <summary>
        /// Win of the current pick as a multiple of the total bet, e.g. Score 50 with TotalBet 10
        /// gives 5.
        /// </summary>
        private double _winCoef;
        [SerializeField] private UILabel winLabel;
        /// <summary>
        /// Banked total in bet multiples; EndCoroutine counts it down by one per frame, adding one
        /// TotalBet to the info bar each time.
        /// </summary>
        private double _winCoefFull;
        [SerializeField] private UILabel winFullLabel;

        // Super bonus 
        private int superBonusStep;
        /// <summary>
        /// Raft sprites indexed by superBonusStep; index 0 is the starting raft, and reaching the
        /// last index ends the raft stage as a win.
        /// </summary>
        [SerializeField] private List<Sprite> raft;
        [SerializeField] private SpriteRenderer raftRenderer;
        /// <summary>
        /// One left/right choice per raft step, indexed by superBonusStep.
        /// </summary>
        [SerializeField] private List<RaftDetail> details;
        [SerializeField] private Animator boom;

        // colliders for safety of double clicking
        [SerializeField] private Collider leftCollider;
        [SerializeField] private Collider rightCollider;

        // bonus step logic start---------------------------------------------
        private void InitBonus()
        {

            // Update visual state of shovel state
            shovel.SetActive(DalveRa.GameState.CurrentGame.TotalBet >= SessionData.Instance.LifeBet);

            // Hide ghost
            ghost.gameObject.SetActive(false);
            // The blockage is the losing animation and stays hidden until BonusLineLose.
            blockage.gameObject.SetActive(false);

            //Show barrier
            barrier.SetActive(true);
            // All three barrier levels are restored so BonusLineWin starts again from level 1.
            barrierLevel1.SetActive(true);
            barrierLevel2.SetActive(true);
            barrierLevel3.SetActive(true);

            prisonerTransform.localPosition = Vector3.zero;
            prisonerTransform.gameObject.SetActive(true);

            prisonerAnimator.Play("Prisoner");
            prisonerSprite.enabled = true;

            rocks.gameObject.SetActive(true);
            foreach (var rocksCollider in rocksColliders)
            {
                rocksCollider.enabled = true;
            }

            // "RocksStay" is the resting state; RaiseRock later plays "Rocks".
            rocks.Play("RocksStay");
            ActivateRocksColliders();

            DalveRa.SoundManager.Instance.Play("bonus:back");

            // Both win counters start from zero on every activation.
            _winCoef = 0;
            winLabel.text = _winCoef.ToString();
            _winCoefFull = 0;
            winFullLabel.text = _winCoefFull.ToString();
        }

        /// <summary>
        /// Rock1 to Rock5 are public handlers that pass their line number, 1 to 5, to SetLine.
        /// </summary>
        public void Rock1()
        {
            SetLine(1);
        }

        public void Rock2()
        {
            SetLine(2);
        }

        public void Rock3()
        {
            SetLine(3);
        }

        public void Rock4()
        {
            SetLine(4);
        }

        public void Rock5()
        {
            SetLine(5);
        }

        private void SetLine(int line)
        {
            // Prisoner placement
            foreach (var rocksCollider in rocksColliders)
            {
                // Disabling every rock collider before the request stops a second click from
                // starting another pick; NewBonusLevel or InitBonus turns them back on.
                rocksCollider.enabled = false;
            }

            line -= 3;
            var pos = prisonerTransform.localPosition;
            pos.x = prisonerLineDelta * line;
            prisonerTransform.localPosition = pos;

            // First callback for ServerHelper.SafeBonusGame: raises the rock, then after one
            // second a non-zero Score goes to BonusLineWin and a zero Score to BonusLineLose.
            Action firstBonus = () =>
            {
                RaiseRock();
                if (GameState.BonusGame.Score != 0)
                {
                    Invoke("BonusLineWin", 1);
                }
                else
                {
                    Invoke("BonusLineLose", 1);
                }
            };
            // The second callback cancels every pending Invoke on this component and ends the
            // bonus game through the slot controller.
            ServerHelper.SafeBonusGame(firstBonus, () =>
            {
                CancelInvoke();
                CommonHelper.SlotController.BonusGameEnded();
            }, "safe");
        }

        private void EndGame()
        {
            // Pays out the banked total, then returns control to the slot controller.
            End(CommonHelper.SlotController.BonusGameEnded);
        }

        private void End(Action postAction)
        {
            StartCoroutine(EndCoroutine(postAction));
        }

        private IEnumerator EndCoroutine(Action postAction)
        {
            // Example: _winCoefFull 3 with TotalBet 10 loops three frames, adding 30 to the info
            // bar Win, then waits 0.7 s and runs postAction.
            while (_winCoefFull > 0)
            {
                yield return new WaitForEndOfFrame();
                _winCoefFull -= 1;
                winFullLabel.text = _winCoefFull.ToString();
                DalveRa.SoundManager.Instance.Play("bonus:move");
                CommonHelper.SlotMenuInfoBar.Win += GameState.CurrentGame.TotalBet;
            }

            yield return new WaitForSeconds(0.7f);
            postAction();
        }

        private void RaiseRock()
        {
            rocks.Play("Rocks");
            prisonerAnimator.Play("PrisonerRaise");
            // The rock sound is scheduled 0.5 s after both animations start.
            Invoke("PlayRockSound", 0.5f);
        }

        private void PlayRockSound()
        {
            DalveRa.SoundManager.Instance.Play("bonus:rock");
        }

        /// <summary>
        /// With lives left the player picks again after one second; with none and no door game the
        /// ghost ends the bonus; otherwise the door game takes over through CheckSuperBonus.
        /// </summary>
        private void BonusLineLose()
        {
            blockage.gameObject.SetActive(true);
            blockage.Play("Blockage");
            // The prisoner goes back to the middle line and is hidden behind the blockage.
            prisonerTransform.localPosition = Vector3.zero;
            prisonerSprite.enabled = false;

            if (GameState.BonusGame.Lives > 0)
            {
                DalveRa.SoundManager.Instance.Play("bonus:lose");
                // The shovel stays hidden until InitBonus runs again.
                shovel.SetActive(false);
                Invoke("NewBonusLevel", 1);
            }
            else if (!GameState.BonusGame.StartDoorGame)
            {
                DalveRa.SoundManager.Instance.Play("bonus:ghost");
                Invoke("EndBonus", 0.5f);
            }
            else
            {
                CheckSuperBonus();
            }
        }

        /// <summary>
        /// Readies the next pick without moving the prisoner; SetLine sets the position on the next
        /// click.
        /// </summary>
        private void NewBonusLevel()
        {
            ActivateRocksColliders();
            rocks.Play("RocksStay");
            blockage.gameObject.SetActive(false);
            prisonerSprite.enabled = true;
        }

        private void EndBonus()
        {
            ghost.gameObject.SetActive(true);
            ghost.Play("Ghost");
            // The ghost animation gets two seconds before the payout starts.
            Invoke("EndGame", 2);
        }

        private void ActivateRocksColliders()
        {
            foreach (var rocksCollider in rocksColliders)
            {
                rocksCollider.enabled = true;
            }
        }

        /// <summary>
        /// Example: _winCoef 2 onto _winCoefFull 3 gives 5, and the current win resets to 0.
        /// </summary>
        private void WinApply()
        {
            _winCoefFull += _winCoef;
            winFullLabel.text = _winCoefFull.ToString();
            _winCoef = 0;
            winLabel.text = _winCoef.ToString();
        }

        private void BonusLineWin()
        {
            _winCoef += GameState.BonusGame.Score / GameState.CurrentGame.TotalBet;
            winLabel.text = _winCoef.ToString(); 
            // The first barrier still up is removed; for levels 1 and 2 the next pick is readied
            // and the win banked one second later.
            if (barrierLevel1.activeSelf)
            {
                barrierLevel1.SetActive(false);
                Invoke("NewBonusLevel", 1);
                Invoke("WinApply", 1);
            }
            else if (barrierLevel2.activeSelf)
            {
                barrierLevel2.SetActive(false);
                Invoke("NewBonusLevel", 1);
                Invoke("WinApply", 1);
            }
            else if (barrierLevel3.activeSelf)
            {
                barrierLevel3.SetActive(false);
                // After the third barrier the door game flag decides between another pick and
                // moving on to the raft stage.
                if (!GameState.BonusGame.StartDoorGame)
                {
                    Invoke("NewBonusLevel", 1);
                    Invoke("WinApply", 1);
                }
                else
                {
                    CheckSuperBonus();
                }
            }
        }

        /// <summary>
        /// Acts only when the door game is set: the win is banked at 0.5 s, so it is already in
        /// _winCoefFull when the payout begins at 0.8 s.
        /// </summary>
        private void CheckSuperBonus()
        {
                if (GameState.BonusGame.StartDoorGame)
                {
                    Invoke("WinApply", 0.5f);
                    Invoke("EndSafeBonus", 0.8f);
                }
        }

        private void EndSafeBonus()
        {
            // The rock-stage total is paid out before the raft stage is shown, so _winCoefFull is
            // counted down before the raft picks begin.
            End(StartSuperBonus);
        }

        private void StartSuperBonus()
        {
            bonusContainer.SetActive(false);
            superBonusContainer.SetActive(true);
            DalveRa.SoundManager.Instance.Stop("bonus:back");
            DalveRa.SoundManager.Instance.Play("superbonus:back");
        }

        /// <summary>
        /// One raft step: the animator root, two pickable objects, and a prefix added to "Left" or
        /// "Right" to name the animator state played on a pick.
        /// </summary>
        [System.Serializable]
        public class RaftDetail
        {
            public Animator RootAnimator;
            public GameObject LeftObject;
            public GameObject RightObject;
            public string prefix;
        }

        // bonus step logic end-----------------------------------------------

        // super bonus step logic start---------------------------------------
        private void InitSuperBonus()
        {
            // Only the first detail is shown with its colliders on; every later detail is hidden
            // until its round starts.
            superBonusStep = 0;
            raftRenderer.sprite = raft[0];
            boom.gameObject.SetActive(false);
            for (var i = 1; i < details.Count; i++)
            {
                EndRound(i);
            }
            StartRound(0);
        }

        private void SetDetail(RaftDetail detail, bool enable)
        {
            // Toggles the root and both choice objects; details with a prefix also get their
            // "play" bool set.
            detail.RootAnimator.gameObject.SetActive(enable);
            if (detail.prefix != string.Empty)
            {
                detail.RootAnimator.SetBool("play", true);
            }
            detail.LeftObject.SetActive(enable);
            detail.RightObject.SetActive(enable);
        }

        private void StartRound()
        {
            StartRound(superBonusStep);
        }

        private void StartRound(int level)
        {
            // Colliders come back only when a round starts, after SuperBonusChoice disabled them.
            SetDetail(details[level], true);
            leftCollider.enabled = true;
            rightCollider.enabled = true;
        }

        private void EndRound()
        {
            EndRound(superBonusStep);
        }

        private void EndRound(int level)
        {
            SetDetail(details[level], false);
        }

        public void SuperBonusChoiceRight()
        {
            // Clears "play" and plays the pick animation, e.g. prefix "Door" plays state
            // "RightDoor".
            if (details[superBonusStep].prefix != string.Empty)
            {
                details[superBonusStep].RootAnimator.SetBool("play", false);
                details[superBonusStep].RootAnimator.Play("Right" + details[superBonusStep].prefix);
            }
            SuperBonusChoice(details[superBonusStep].RightObject);
        }

        public void SuperBonusChoiceLeft()
        {
            if (details[superBonusStep].prefix != string.Empty)
            {
                details[superBonusStep].RootAnimator.SetBool("play", false);
                details[superBonusStep].RootAnimator.Play("Left" + details[superBonusStep].prefix);
            }
            SuperBonusChoice(details[superBonusStep].LeftObject);
        }

        private IEnumerator SuperBonusHandler(Vector3 localPos)
        {
            // A non-zero Score advances the raft and adds its bet multiple; a zero Score places
            // the explosion on the picked object and ends the game.
            if (GameState.BonusGame.Score != 0)
            {
                yield return new WaitForSeconds(0.5f);
                DalveRa.SoundManager.Instance.Play("superbonus:win");
                superBonusStep++;
                raftRenderer.sprite = raft[superBonusStep];
                yield return new WaitForSeconds(1);
                // The step was already advanced, so the round just won is superBonusStep - 1.
                EndRound(superBonusStep - 1);
                _winCoef += GameState.BonusGame.Score / GameState.CurrentGame.TotalBet;
                winLabel.text = _winCoef.ToString();
                yield return new WaitForSeconds(1);
                WinApply();
                // Example: with four raft sprites, steps 1 and 2 start another round and step 3
                // ends the game after one second.
                if (superBonusStep != raft.Count - 1)
                {
                    StartRound();
                }
                else
                {
                    yield return new WaitForSeconds(1);
                    EndGame();
                }
            }
            else
            {
                // localPos was captured from the picked object before SuperBonusChoice hid it.
                boom.transform.localPosition = localPos;
                boom.gameObject.SetActive(true);
                DalveRa.SoundManager.Instance.Play("superbonus:lose");
                boom.Play("Boom");
                yield return new WaitForSeconds(1);
                EndGame();
            }
        }


        private void SuperBonusChoice(GameObject choiceObject)
        {
            // Both colliders go off first so a double click cannot send a second request;
            // StartRound turns them back on.
            leftCollider.enabled = false;
            rightCollider.enabled = false;
            Vector3 localPos = choiceObject.transform.localPosition;
            choiceObject.SetActive(false);
            Action firstSuperBonus = () =>
            {
                StartCoroutine(SuperBonusHandler(localPos));
            };
            // The door request uses the same cancel-and-end callback as the rock stage.
            ServerHelper.DoorBonusGame(firstSuperBonus, () =>
            {
                CancelInvoke();
                CommonHelper.SlotController.BonusGameEnded();
            }, "door");
        }

        private void SuperBonusWin()
        {
            superBonusStep++;
            raftRenderer.sprite = raft[superBonusStep];
        }

        private void SuperBonusLose()
        {
        }
        // super bonus step logic end-----------------------------------------
        void OnEnable () {
            // Each activation starts in the rock stage with a fresh raft state behind it.
            InitBonus();
            bonusContainer.SetActive(true);
            InitSuperBonus();
            superBonusContainer.SetActive(false);
        }
    }
}
