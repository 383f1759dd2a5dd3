/*
 * Chooses what the main info box shows. On enable, spin and double it shows either the
 * play-to-credits text or a random wild or bonus sprite. A win shows the line number sprite and
 * amount, then after one second switches to the take-or-risk text through a delayed action that
 * ResetState stops. SpinCompleteMessage marks a bonus when a spin had no winning lines but super
 * games, and the next enable then shows the risk text once if there is a total win.
 */
using UnityEngine;
using DalveRa;

namespace SweetLife
{
    public class InfoBoxMain : BaseSlotBehaviour
    {
        [SerializeField]
        private SpriteRenderer infoSprite;
        [SerializeField]
        private Sprite wildSprite;
        [SerializeField]
        private Sprite bonusSprite;

        [SerializeField]
        private GameObject playToCredits;

        [SerializeField]
        private GameObject riskText;

        [SerializeField]
        private GameObject winLineInfo;

        private bool bonus;

        [SerializeField]
        private SpriteRenderer lineNumberLabel;
        [SerializeField]
        private Sprite[] lineNumberFont;

        [SerializeField]
        private UILabel lineScoreLabel;

        private ExecuteOnTime timer;

        private void OnEnable()
        {
            ResetState();
            if (bonus && GameState.CurrentGame.TotalWinScore > 0)
            {
                ShowTakeOrWin();
                bonus = false;
            }
            else
            {
                ShowSprite();
            }
        }

        private void ShowTakeOrWin()
        {
            ResetState();
            riskText.SetActive(true);
        }

        private void ShowSprite()
        {
            ResetState();
            // Half the time shows the credits text; otherwise the wild or bonus sprite, a quarter
            // of the time each.
            if (Random.value > 0.5f)
            {
                playToCredits.SetActive(true);
            }
            else
            {
                infoSprite.sprite = Random.value > 0.5f ? wildSprite : bonusSprite;
                infoSprite.enabled = true;
            }
        }

        public override void DoubleMessage()
        {
            ShowSprite();
        }

        private void ResetState()
        {
            riskText.SetActive(false);
            winLineInfo.SetActive(false);
            infoSprite.enabled = false;
            playToCredits.SetActive(false);
            // Stopping the timer keeps a pending switch to the risk text from overriding what is
            // shown next.
            if (timer != null)
            {
                timer.Stop();
            }
        }

        public override void WinMessage(WMWinInfo info)
        {
            ResetState();
            winLineInfo.SetActive(true);
            lineNumberLabel.sprite = lineNumberFont[info.line];
            lineScoreLabel.text = StringUtil.FormatMoney(info.amount);

            if (timer != null)
            {
                timer.Stop();
            }

            timer = gameObject.AddDelayedActionToObject(new System.TimeSpan(0, 0, 1), delegate (object s, System.EventArgs e)
            {
                ShowTakeOrWin();
            });
        }

        public override void SpinMessage()
        {
            ShowSprite();
        }

        public override void SpinCompleteMessage()
        {
            if (GameState.CurrentGame.WinLines.Count == 0 && GameState.CurrentGame.CurrentSuperGames.Count > 0)
            {
                bonus = true;
            }
        }
    }
}
