/*
 * Main info box that shows one of four panels at a time, switched by base-class message overrides.
 * ResetState hides all four and stops any pending timer before each switch. A spin that completes
 * with super games pending sets the bonus flag, so the next OnEnable shows the take-or-risk text
 * if there is a win; any other enable shows the play-to-credits panel.
 */
using System;
using UnityEngine;
using DalveRa;

namespace Alcatraz
{
    public class InfoBoxMain : BaseSlotBehaviour
    {
        // ui
        [SerializeField] private GameObject bonusInfo;
        [SerializeField] private GameObject playToCredits;
        [SerializeField] private GameObject riskText;
        [SerializeField] private GameObject winLineInfo;

        [SerializeField] private UILabel lineNumberLabel;
        [SerializeField] private UILabel lineScoreLabel;

        // utils
        private bool bonus;

        /// <summary>
        /// Delayed switch to the take-or-risk text set by WinMessage; ResetState stops it so it
        /// cannot overwrite a later panel.
        /// </summary>
        private ExecuteOnTime timer;

        // state
        private void OnEnable()
        {
            // Background loops from the bonus and risk screens are stopped whenever the main box
            // comes back.
            DalveRa.SoundManager.Instance.Stop("bonus:back");
            DalveRa.SoundManager.Instance.Stop("superbonus:back");
            DalveRa.SoundManager.Instance.Stop("risk:wait");
            ResetState();
            if (bonus && GameState.CurrentGame.TotalWinScore > 0)
            {
                ShowTakeOrWin();
            }
            else
            {
                ShowSprite();
            }
            // Cleared so the take-or-risk choice applies to one enable only.
            bonus = false;
        }

        private void ShowTakeOrWin()
        {
            ResetState();
            riskText.SetActive(true);
        }

        private void ShowSprite()
        {
            ResetState();
            playToCredits.SetActive(true);
        }

        public override void DoubleMessage()
        {
            ShowSprite();
        }

        private void ResetState()
        {
            bonusInfo.SetActive(false);
            riskText.SetActive(false);
            winLineInfo.SetActive(false);
            playToCredits.SetActive(false);
            if (timer != null)
                timer.Stop();
        }

        // messages

        public override void BonusMessage()
        {
            DalveRa.SoundManager.Instance.Play("main:bonus:start");
            ResetState();
            bonusInfo.SetActive(true);
        }

        public override void WinMessage(DalveRa.WMWinInfo info)
        {
            ResetState();
            winLineInfo.SetActive(true);
            lineNumberLabel.text = info.line.ToString();
            lineScoreLabel.text = info.amount.FormatMoney();
            // The take-or-risk text follows one second after a line win only when no super games
            // are pending.
            if (GameState.CurrentGame.CurrentSuperGames.Count == 0)
            {
                timer = gameObject.AddDelayedActionToObject(new TimeSpan(0, 0, 1), (s, e) => ShowTakeOrWin());
            }
        }

        public override void SpinMessage()
        {
            ShowSprite();
        }

        public override void SpinStartMessage()
        {
            ShowSprite();
        }

        public override void SpinCompleteMessage()
        {
            // With super games pending the panel is left as is and the choice is deferred to the
            // next OnEnable.
            if (GameState.CurrentGame.CurrentSuperGames.Count > 0)
            {
                bonus = true;
                return;
            }

            ShowSprite();
        }
    }
}
