/*
 * Presents slot results on the reels: it frames winning symbols, shows each line's win amount
 * beside a symbol, cycles through the wins once a second, updates the info box text and plays reel
 * and win sounds. The overridden message methods drive it: SpinStartMessage and SpinMessage reset
 * everything, StopReelMessage runs per reel, WinSymbolsMessage stores the symbol grid, WinMessage
 * adds each win, and ShowWinLinesCompletedMessage finishes the round. Symbols are stored reel by
 * reel, three consecutive entries per reel over five reels, and the same position indexes both the
 * symbol list and winningOverlay. Update rotates the stored wins through ApplyWinInfo, which
 * redraws the frames for one win at a time.
 */
namespace JustJewels
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using DalveRa;

    public class ReelsDecor : BaseSlotBehaviour
    {
        private const int reelsNum = 5;
        private const int rowsNum = 3;

        [SerializeField] private CurrentSlotInfo slotInfo;
        [SerializeField] private GameObject[] linesPl;
        [SerializeField] private UILabel infobox;
        /// <summary>
        /// Sum of all WinMessage amounts since the last PostSpin, which shows this total and then
        /// zeroes it.
        /// </summary>
        private double totalScore = 0;
        [SerializeField] private string goodLuckText;
        [SerializeField] private string creditsWonText;
        [SerializeField] private string placeYourBetText;

        private SpriteRenderer currentLine;
        /// <summary>
        /// -1 means no win shown yet; WinMessage and Update pre-increment it, so the first win
        /// lands on index 0.
        /// </summary>
        private int currentInfoIndex = -1;
        [SerializeField] private SpriteRenderer[] lines;
        [SerializeField] private Sprite[] frames;

        [SerializeField] private GameObject transparentBack;

        [SerializeField] private WinningIcon[] winningOverlay;

        private bool timerActive = false;

        /// <summary>
        /// Wins collected this round; Update cycles through them, and Reset replaces the list.
        /// </summary>
        private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();
        private List<int> symbols = new List<int>();
        private List<WMWinInfo> infoList;
        private float time = 0f;
        /// <summary>
        /// Seconds each win stays on screen before Update moves to the next one.
        /// </summary>
        private float timer = 1f;

        [SerializeField]
        private LineScore lineScoreObject;

        /// <summary>
        /// Symbol id treated as the scatter, both for sound choice and for scatter framing.
        /// </summary>
        private const int Scatter = 8;

        private void OnEnable()
        {
            Reset();
            infobox.text = Localization.Get(goodLuckText);
            StartCoroutine(PostEnable());
            DalveRa.SoundManager.Instance.Stop("risk:wait");
        }

        private IEnumerator<WaitForEndOfFrame> PostEnable()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            var linesCount = GameState.CurrentGame.Lines;
            for( var i = 0; i < linesPl.Length; ++i )
            {
                linesPl[i].SetActive( i < linesCount );
            }
        }

        private void Update()
        {
            int count = winLinesInfo.Count;
            if (count > 0)
            {
                time += Time.deltaTime;
                // With three wins the index runs 0, 1, 2, 0 and so on, one step per second; the
                // modulo keeps it in range.
                if (time >= timer)
                {
                    time = 0f;
                    currentInfoIndex++;
                    currentInfoIndex = currentInfoIndex % count;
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
            winLinesInfo = new List<WMWinInfo>();
            // A full hide also stops the icon animations and hides the line score label.
            HideAllFrames(true);
            transparentBack.SetActive(false);
        }

        public override void ShowWinLinesCompletedMessage()
        {
            StartCoroutine(PostSpin());
        }

        private IEnumerator<WaitForSeconds> PostSpin()
        {
            GameState.CurrentGame.IsDone = false;
            // Waits one second only when there was a line win or a scatter score, before the total
            // is shown.
            if (GameState.CurrentGame.WinLinesLength.Count > 0 || GameState.FreeGame.ScatterScore > 0.0)
            {
                yield return new WaitForSeconds(1);
            }

            if (totalScore > 0)
            {
                ShowScore(totalScore);
            }

            totalScore = 0;

            // Without any win lines the info box returns to the bet prompt; otherwise the
            // credits-won text stays.
            if (GameState.CurrentGame.WinLines.Count == 0)
            {
                infobox.text = Localization.Get(placeYourBetText);
            }

            // IsDone is cleared at the start and set here, so it is false for the whole post-spin
            // pause.
            GameState.CurrentGame.IsDone = true;
        }

        public override void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            LogUtil.D("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));
            this.infoList = infoList;
            symbols = GameState.CurrentGame.ReelSymbols;
            HideAllFrames();
        }

        private void PlayWinAnimation(WMWinInfo info)
        {
            for (int i = 0; i < reelsNum; i++)
            {
                var count = Mathf.Abs(info.winLinesCount);
                // A numbered line with winLinesCount 0 lights entries 1 to 3 of info.symbols,
                // three symbols that skip the first entry.
                if (info.line != 0 && info.winLinesCount == 0)
                {
                    if (i < rowsNum)
                    {
                        var index = info.symbols [i + 1];
                        winningOverlay [index].PlayWinClip(symbols [index]);
                        winningOverlay [index].Show();
                    }
                }

                else
                {
                    // Otherwise the first |winLinesCount| entries are lit, so a negative count
                    // lights the same leading entries as a positive one.
                    var winningSymbols = new List<int>(info.symbols);
                    if (i < count)
                    {
                        var index = winningSymbols[i];
                        winningOverlay[index].PlayWinClip(symbols[index]);
                        winningOverlay[index].Show();
                    }
                }
            }
            if (info.line == 0 && GameState.FreeGame.ScatterScore > 0.0)
            {
                for (int i = 0; i < symbols.Count; i++)
                {
                    if (symbols.Any() && symbols[i] == Scatter)
                    {
                        winningOverlay[i].PlayWinClip(symbols[i]);
                        winningOverlay[i].Show();
                    }
                }
            }
            infoList = null;
        }

        private void ShowScore(double score)
        {
            // creditsWonText is a localized format string that receives the formatted amount in
            // slot {0}.
            infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(score));
            CommonHelper.SlotMenuInfoBar.Win = score;
        }

        public override void WinMessage(WMWinInfo info)
        {
            PlayWinAnimation(info);
            timerActive = true;
            winLinesInfo.Add(info);
            // Keeps the rotation index on the win just shown, so Update next moves to the
            // following one.
            currentInfoIndex++;
            ApplyWinInfo(info);
            totalScore += info.amount;
            ShowScore(info.amount);
            transparentBack.SetActive( true );

            var count = Mathf.Abs(info.winLinesCount);
            var soundKey = count.ToString();
            if (count < 3) {
                soundKey = "3";
            }
            else if (info.line == 0 && symbols.Any()) {
                soundKey = symbols.Count(x => x == Scatter).ToString();
            }
            soundKey = "win:" + soundKey;
            DalveRa.SoundManager.Instance.Play(soundKey);
        }

        public override void SpinMessage()
        {
            Reset();
            DalveRa.SoundManager.Instance.Stop("risk:wait");
            infobox.text = Localization.Get(goodLuckText);
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
        }

        public override void MaxBetMessage()
        {
            // Max bet redraws the line objects without showing the line sprites; LinesMessage
            // shows them.
            StartCoroutine(ShowGameLines(false));
        }

        public override void LinesMessage(int delta)
        {
            StartCoroutine(ShowGameLines(true));
        }

        private IEnumerator<WaitForEndOfFrame> ShowGameLines(bool showLines)
        {
            yield return new WaitForEndOfFrame();
            var count = GameState.CurrentGame.Lines;
            for (int i = 0; i < lines.Length; i++)
            {
                // Line sprites and line objects follow the current line count, e.g. with 10 lines
                // entries 0 to 9 are on; the sprites appear only when showLines is set.
                lines[i].enabled = (i < count) && showLines;
                linesPl [i].SetActive (i < count);
            }
        }

        public override void SpinStartMessage()
        {
            Reset();
            DalveRa.SoundManager.Instance.Stop("risk:wait");
            infobox.text = Localization.Get(goodLuckText);
            DalveRa.SoundManager.Instance.Play("reel:spin");
        }

        public override void StopReelMessage(int key)
        {
            // Reel key owns entries 3*key to 3*key+2, e.g. reel 2 checks positions 6 to 8; a
            // scatter there picks the per-reel scatter sound.
            bool hasScatter = GameState.CurrentGame.ReelSymbols.GetRange (rowsNum * key, rowsNum).Count (x => x == Scatter) > 0;
            DalveRa.SoundManager.Instance.Play (hasScatter ? "scatter:" + key : "reel:stop");
            // The last reel, key 4, stops the looping spin sound.
            if (key == reelsNum - 1)
            {
                DalveRa.SoundManager.Instance.Stop("reel:spin");
            }
        }

        private void ApplyWinInfo(WMWinInfo info)
        {
            time = 0f;
            HideAllFrames();
            if (info.line > 0)
            {
                var sprite = frames[info.line - 1];
                var winningSymbols = info.symbols;
                currentLine = lines[info.line - 1];
                currentLine.enabled = true;
                if (!lineScoreObject.gameObject.activeSelf)
                    lineScoreObject.gameObject.SetActive(true);
                var tempSymbols = new List<int>(winningSymbols);
                // The score label is anchored to one winning symbol: entry 0 for a positive count,
                // entry 5+count for a negative one (count -3 gives entry 2), and entry 1 for count
                // 0.
                var anchorIndex = 0;
                if (info.winLinesCount < 0)
                    anchorIndex = 5 + info.winLinesCount;
                if (info.winLinesCount == 0)
                    anchorIndex = 1;
                lineScoreObject.Set(sprite, StringUtil.FormatMoney(info.amount), winningOverlay[tempSymbols[anchorIndex]].transform);
                // Frames the same symbols PlayWinAnimation lit: the first |count| entries, or
                // entries 1 to 3 when the count is 0.
                for (var i = 0; i < reelsNum; i++)
                {
                    if (i < Mathf.Abs(info.winLinesCount))
                    {
                        winningOverlay[tempSymbols[i]].ShowFrame(sprite);
                    }
                    if (info.winLinesCount == 0 && i < rowsNum)
                    {
                        winningOverlay[tempSymbols[i + 1]].ShowFrame (sprite);
                    }
                }
            }
            else
            {
                if (!lineScoreObject.gameObject.activeSelf)
                    lineScoreObject.gameObject.SetActive(true);
                var isFirst = true;
                // Scatter wins always use the second frame sprite.
                var sprite = frames[1];
                for (var i = 0; i < symbols.Count; i++)
                {
                    if (symbols[i] == Scatter)
                    {
                        winningOverlay[i].ShowFrame(sprite);
                        // Only the first scatter position in list order carries the score label.
                        if (isFirst)
                        {
                            isFirst = false;
                            lineScoreObject.Set (sprite, StringUtil.FormatMoney(info.amount), winningOverlay [i].transform);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The default mode only clears frames and drops icons below the framed sorting orders;
        /// full mode also hides the icons, stops their animation and hides the score label.
        /// </summary>
        private void HideAllFrames(bool full = false)
        {
            currentLine = null;
            if (full)
                lineScoreObject.gameObject.SetActive(false);
            foreach (var line in lines)
            {
                line.enabled = false;
            }
            foreach (var w in winningOverlay)
            {
                if (full)
                    w.Hide();
                else
                    w.HideFrame();
            }
        }
    }
}
