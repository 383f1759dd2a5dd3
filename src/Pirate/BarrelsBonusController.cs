/*
 * Runs a dice bonus. SendRequest blocks input and asks the server for a result. On success it
 * shows the rolled dice, moves the barrels by Dice, and schedules timed callbacks by name: gem
 * tallies and ResetState while lives remain, or the score animation and then BonusGameEnded once
 * Lives reaches 0. A failed request cancels pending callbacks and ends the bonus at once.
 * lastSymbol carries the server symbol from the request to the delayed PlayGemsAnimations.
 */
using System;
using UnityEngine;
using DalveRa;

namespace Pirate
{
    public class BarrelsBonusController : BaseSlotBehaviour
    {
        [SerializeField]
        private BonusChanger bonusChanger;

        private Animator currentDice;
        [SerializeField]
        private Animator selector;
        [SerializeField]
        private Animator gems;
        [SerializeField]
        private Animator cannon;

        [SerializeField]
        private Barrels barrels;
        [SerializeField]
        private Animator rightDice;
        [SerializeField]
        private Animator leftDice;
        [SerializeField]
        private Sprite[] gemsNumberSprites;
        [SerializeField]
        private SpriteRenderer[] gemsNumberRenderers;
        /// <summary>
        /// Count of gems won per colour, used as an index into gemsNumberSprites.
        /// </summary>
        private int[] gemNumbers;

        [SerializeField]
        private BonusWinAnimation[] winAnimations;
        private double startScore;
        private int lastSymbol;
        private bool inputBlocked;

        private bool winScoreAnimationPlaying;

        private enum JewelColors
        {
            Green,
            Blue,
            Red,
            Silver
        }

        /// <summary>
        /// Invoked by name after the barrel delay; adds one to the colour's coefficient and sprite
        /// count and adds the current bonus score to its animation.
        /// </summary>
        private void PlayGemsAnimations()
        {
            string color = ColorFromReward(lastSymbol);
            gems.Play(color);
            winAnimations[lastSymbol].Coef++;
            SlotMenuInfoBar.Win = startScore;
            winAnimations[lastSymbol].Score += GameState.BonusGame.Score;
            gemsNumberRenderers[lastSymbol].sprite = gemsNumberSprites[++gemNumbers[lastSymbol]];
        }

        private void Awake()
        {
            ActivateListener();
            gemNumbers = new int[gemsNumberRenderers.Length];
        }

        private void OnEnable()
        {
            // Keeps the info-bar win at bonus start so PlayGemsAnimations can restore it.
            if (SlotMenuInfoBar != null)
            {
                startScore = SlotMenuInfoBar.Win;
            }
            for (int i = 0; i < gemNumbers.Length; i++)
            {
                gemNumbers[i] = 0;
                gemsNumberRenderers[i].sprite = gemsNumberSprites[0];
                winAnimations[i].Score = 0;
                winAnimations[i].Coef = 0;
            }
            winScoreAnimationPlaying = false;
            ResetState();
        }

        private void StartScoreAnimation()
        {
            winScoreAnimationPlaying = true;
            EventMessenger.Broadcast(EventMessenger.EVENT_PLAY_WIN_ANIMATION);
        }

        private string ColorFromReward(int symbol)
        {
            if (symbol < 0)
            {
                return string.Empty;
            }
            // Symbol 0 maps to Green and 3 to Silver; other non-negative values give the enum's
            // number as text.
            var colorValue = (JewelColors)symbol;
            return colorValue.ToString();

        }

        private void Update()
        {
            if (winScoreAnimationPlaying)
            {
                // During the score animation, each counter sprite follows that colour's Coef.
                for (int i = 0; i < gemNumbers.Length; i++)
                {
                    gemsNumberRenderers[i].sprite = gemsNumberSprites[winAnimations[i].Coef];
                }
            }
        }

        public void SendRequest(Animator diceAnimator)
        {
            // Repeated taps are ignored until ResetState clears the flag.
            if (inputBlocked)
            {
                return;
            }
            inputBlocked = true;
            ServerHelper.SafeBonusGame(() =>
            {
                SoundManager.Instance.Play("bonus:barrel:dice:stop");
                // The server symbol is 1-based; 0 becomes -1, which gives an empty colour and the
                // lose branch in Barrels.
                var symbol = GameState.BonusGame.Symbol - 1;
                lastSymbol = symbol;
                var otherDice = rightDice;
                if (diceAnimator == rightDice)
                {
                    selector.Play("right");
                    otherDice = leftDice;
                }
                else
                {
                    selector.Play("left");
                }
                diceAnimator.SetBool("Active", true);
                diceAnimator.SetInteger("Dice", GameState.BonusGame.Dice);
                // The unchosen die shows a random face from 1 to 6, since the integer Range
                // excludes its upper bound.
                otherDice.SetInteger("Dice", UnityEngine.Random.Range(1, 7));
                float delay = barrels.SelectBarrel(GameState.BonusGame.Dice, ColorFromReward(symbol));
                // No lives left: after the barrels finish, the score animation runs and the bonus
                // closes 5.5 seconds later.
                if (GameState.BonusGame.Lives == 0)
                {
                    Invoke("StartScoreAnimation", delay);
                    Invoke("BonusGameEnded", delay + 5.5f);
                }
                else
                {
                    if (symbol >= 0)
                    {
                        Invoke("PlayGemsAnimations", delay);
                    }
                    SoundManager.Instance.Play("bonus:barrel:gun");
                    cannon.Play("CannonShot");
                    // Input reopens one second after the barrel sequence.
                    Invoke("ResetState", delay + 1);
                }
            }, () =>
            {
                // On failure, pending timed callbacks are cancelled before the bonus ends.
                CancelInvoke();
                BonusGameEnded();
            });
        }

        public void ResetState()
        {
            inputBlocked = false;
            selector.Play("choice");
            rightDice.SetBool("Active", false);
            rightDice.SetInteger("Dice", 0);
            leftDice.SetBool("Active", false);
            leftDice.SetInteger("Dice", 0);
            rightDice.SetTrigger("Roll");
            leftDice.SetTrigger("Roll");
        }

        public void BonusGameEnded()
        {
            bonusChanger.EndBonus();
        }
    }
}
