/*
 * Drives the reel overlay for this slot: payline frames, winning-icon animations, the line score
 * badge, the infobox text and the info bar Win value. WinMessage arrives once per winning line and
 * appends it to winLinesInfo. Update then cycles through the collected wins, showing one per
 * second through ApplyWinInfo. Reset runs on enable, spin and spin start; it empties that list and
 * hides every frame, so the cycle stops until the next win. When all lines are shown, PostSpin
 * posts the accumulated total and sets the game's IsDone flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalveRa;
using System.Linq;

namespace SizzlingHotDeluxe
{
    public class ReelsDecor : BaseSlotBehaviour
    {
        const int reelsNum = 5;
        const int rowsNum = 3;

        [SerializeField]
        private CurrentSlotInfo slotInfo;
        [SerializeField]
        private GameObject[] linesPl;
        [SerializeField]
        private UILabel infobox;
        /// <summary>
        /// Running sum of win amounts for the round; WinMessage adds to it and PostSpin posts it
        /// and resets it to Constant.NONE.
        /// </summary>
        private double totalScore = Constant.NONE;

        [SerializeField]
        private string goodLuckText;
        [SerializeField]
        private string creditsWonText;
        [SerializeField]
        private string placeYourBetText;
        /// <summary>
        /// Wins received this round; Update shows them in order.
        /// </summary>
        private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();
        private SpriteRenderer currentLine;
        [SerializeField]
        private SpriteRenderer[] lines;

        /// <summary>
        /// Index into winLinesInfo of the win on screen; -1 means none yet, so the first increment
        /// lands on 0.
        /// </summary>
        int currentInfoIndex = -1;

        [SerializeField]
        private Sprite[] frames;

        [SerializeField]
        private GameObject transparentBack;

        [SerializeField]
        private WinningIcon[] winningOverlay;

        /// <summary>
        /// Seconds each win stays on screen before Update moves to the next.
        /// </summary>
        private float timer = 1;
        bool timerActive;
        float time;

        [SerializeField]
        private LineScore lineScoreObject;

        /// <summary>
        /// Symbol id for scatter; a scatter win is marked on every cell holding it rather than
        /// along a payline.
        /// </summary>
        private const int Scatter = 8;

        private void OnEnable()
        {
            Reset();
            infobox.text = Localization.Get(goodLuckText);
            StartCoroutine(PostEnable());
            SoundManager.Instance.Stop("risk:wait");
        }

        private IEnumerator PostEnable()
        {
            // Waits two frame ends before reading the line count, then activates exactly the first
            // Lines panels.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            int linesCount = GameState.CurrentGame.Lines;
            for (int i = 0; i < linesPl.Length; i++)
            {
                linesPl[i].SetActive(i < linesCount);
            }
        }

        private void Update()
        {
            int infoLength = winLinesInfo.Count;
            if (infoLength > 0)
            {

                time += Time.deltaTime;
                // Moves on once per interval and wraps with modulo, e.g. with 3 wins the index
                // runs 0, 1, 2, 0; WinMessage also increments it, so cycling resumes after the
                // last win received.
                if (time >= timer)
                {
                    time = 0f;
                    currentInfoIndex++;
                    currentInfoIndex = currentInfoIndex % infoLength;
                    ApplyWinInfo(winLinesInfo[currentInfoIndex]);
                }
            }
        }

        private void Reset()
        {
            LogUtil.D("[ReelsDecor] Reset, timer active => " + timerActive);
            lineScoreObject.gameObject.SetActive(false);
            timerActive = false;
            currentInfoIndex = -1;
            // A fresh empty list makes Update stop cycling until new wins arrive.
            winLinesInfo = new List<WMWinInfo>();
            // The full hide also turns off the score badge and resets every icon's animation and
            // sort order.
            HideAllFrames(true);
            transparentBack.SetActive(false);
        }

        public override void ShowWinLinesCompletedMessage()
        {
            StartCoroutine(PostSpin());
        }

        private IEnumerator PostSpin()
        {
            // IsDone stays false while the post-spin steps run and becomes true only at the end.
            GameState.CurrentGame.IsDone = false;
            // Pauses one second only when there were line wins or a scatter score, so the last win
            // stays visible before the total replaces it.
            if (GameState.CurrentGame.WinLinesLength.Count > 0 || GameState.FreeGame.ScatterScore > 0.0)
            {
                yield return new WaitForSeconds(1);
            }
            if (totalScore > 0)
            {
                // Replaces the last per-line amount in the infobox with the round total.
                ShowScore(totalScore);
            }
            totalScore = Constant.NONE;
            // With no winning lines the infobox falls back to the place-your-bet prompt.
            if (GameState.CurrentGame.WinLines.Count == 0)
            {
                infobox.text = Localization.Get(placeYourBetText);
            }
            GameState.CurrentGame.IsDone = true;
        }

        private List<WMWinInfo> infoList;

        List<int> symbols = new List<int>();

        public override void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            // Logs the size of the previous list, before this call replaces it.
            LogUtil.D("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));
            this.infoList = infoList;
            // symbols holds the reel symbol for each cell position; the win handlers index it with
            // the cell positions in each win.
            symbols = GameState.CurrentGame.ReelSymbols;
            HideAllFrames();
           return;
        }

        private void PlayWinAnimation(WMWinInfo info)
        {
            for (int i = 0; i < reelsNum; i++)
            {
                // The absolute value of winLinesCount is the number of cells in the win, taken in
                // order from info.symbols, whose entries are cell indices into winningOverlay.
                if (i < Mathf.Abs(info.winLinesCount))
                {
                    int symbolIndex = info.symbols[i];
                    winningOverlay[symbolIndex].PlayWinClip(symbols[symbolIndex]);
                    winningOverlay[symbolIndex].Show();
                }
            }
            if ((info.line == 0) && (GameState.FreeGame.ScatterScore > Constant.NONE))
            {
                for (int i = 0; i < symbols.Count; i++)
                {
                    if (symbols[i] == Scatter)
                    {
                        winningOverlay[i].PlayWinClip(symbols[i]);
                        winningOverlay[i].Show();
                    }
                }
            }
        }

        private void ShowScore(double score)
        {
            infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(score));
            CommonHelper.SlotMenuInfoBar.Win = score;
        }

        public override void WinMessage(WMWinInfo info)
        {
            PlayWinAnimation(info);
            timerActive = true;
            winLinesInfo.Add(info);
            // Points currentInfoIndex at the win just added, so Update's next step moves past it.
            currentInfoIndex++;

            ApplyWinInfo(info);

            // The total accumulates while the infobox shows only this win's amount.
            totalScore += info.amount;
            ShowScore(info.amount);
            transparentBack.SetActive(true);

            string linesCount = Mathf.Abs(info.winLinesCount).ToString();
            // Two-cell wins reuse the three-cell sound, e.g. a count of 2 or -2 plays "win3";
            // other counts play "win" plus the count.
            if (Mathf.Abs(info.winLinesCount) == 2) linesCount = "3";
            string winSoundName = "win" + linesCount;
            SoundManager.Instance.Play(winSoundName);

            return;
        }

        public override void SpinMessage()
        {
            Reset();
            SoundManager.Instance.Stop("risk:wait");
            infobox.text = Localization.Get(goodLuckText);
            // Writes the round total to the info bar; after PostSpin this is the reset value.
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
        }

        public override void MaxBetMessage()
        {
            // Max bet refreshes the line panels without drawing payline sprites, while a lines
            // change draws them.
            StartCoroutine(ShowGameLines(false));
        }

        public override void LinesMessage(int delta)
        {
            StartCoroutine(ShowGameLines(true));
        }

        IEnumerator ShowGameLines(bool showLines)
        {
            yield return new WaitForEndOfFrame();
            int count = GameState.CurrentGame.Lines;
            for (int i = 0; i < lines.Length; i++)
            {
                // Payline sprites show only for active lines and only when requested, while panels
                // follow the line count alone; linesPl needs at least as many entries as lines.
                lines[i].enabled = (i < count) && showLines;
                linesPl[i].SetActive(i < count);
            }
            yield break;
        }

        public override void SpinStartMessage()
        {
            Reset();
            SoundManager.Instance.Play("reel:spin");
        }

        void ApplyWinInfo(WMWinInfo info)
        {
            // Restarting the timer gives each shown win a full interval.
            time = Constant.NONE;
            HideAllFrames();

            if (info.line > Constant.NONE)
            {
                Sprite frame = frames[info.line - 1];
                int[] positions = info.symbols;

                currentLine = lines[info.line - 1];
                currentLine.enabled = true;

                if (!lineScoreObject.gameObject.activeSelf)
                {
                    lineScoreObject.gameObject.SetActive(true);
                }
                // The badge is anchored on the first cell of the line.
                lineScoreObject.Set(frame, StringUtil.FormatMoney(info.amount), winningOverlay[positions[0]].transform);

                for (int i = 0; i < reelsNum; i++)
                {
                    if (i < Mathf.Abs(info.winLinesCount))
                    {
                        winningOverlay[positions[i]].ShowFrame(frame);
                    }
                }
            }
            else
            {
                // Otherwise the win is a scatter: each scatter cell gets frames[1], and the badge
                // sits on the first one found.
                if (!lineScoreObject.gameObject.activeSelf)
                {
                    lineScoreObject.gameObject.SetActive(true);
                }

                bool first = true;

                Sprite frame = frames[1];

                for (int i = 0; i < symbols.Count; i++)
                {
                    if (symbols[i] == Scatter)
                    {
                        winningOverlay[i].ShowFrame(frame);

                        if (first)
                        {
                            first = false;
                            lineScoreObject.Set(frame, StringUtil.FormatMoney(info.amount), winningOverlay[i].transform);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The full hide also deactivates the badge and fully resets icons; the default only
        /// removes frames and payline sprites and leaves icon animations running.
        /// </summary>
        private void HideAllFrames(bool full = false)
        {
            currentLine = null;

            if (full)
            {
                lineScoreObject.gameObject.SetActive(false);
            }

            foreach (SpriteRenderer line in lines)
            {
                line.enabled = false;
            }

            foreach (WinningIcon icon in winningOverlay)
            {
                if (full)
                {
                    icon.Hide();
                }
                else
                {
                    icon.HideFrame();
                }
            }
        }
    }
}
