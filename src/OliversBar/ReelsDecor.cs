/*
 * Drives the slot's reel decorations: payline markers, win frames and overlays, the info box text,
 * reel and win sounds, and a free-spin counter. The override messages share state: symbols and
 * infoList cache the spin's reel symbols, winLinesInfo collects each win that WinMessage receives,
 * and Update cycles those wins once per second through ApplyWinInfo. Free spins are tracked by
 * freespin, freespinFullCount, first and last. SpinStartMessage counts freespin down and sets last
 * at zero, and CalcFreeSpinCount adds awards when three or more symbol-15 positions land. PostSpin
 * then either runs the free-spin intro or end animation or clears totalScore, and it brackets that
 * work with GameState.CurrentGame.IsDone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalveRa;
using System.Linq;
using System;
namespace OliversBar
{
    public class ReelsDecor : BaseSlotBehaviour
    {
        [SerializeField]
        private GameObject[] linesPl;
        [SerializeField]
        private GameObject freespinCenterInfoBack;
        [SerializeField]
        private GameObject freespinCenterStartInfo;
        [SerializeField]
        private GameObject freespinTop;

        /// <summary>
        /// Payline renderer lit by ApplyWinInfo; HideAllFrames disables it and sets it back to
        /// null.
        /// </summary>
        private SpriteRenderer currentLine;
        [SerializeField]
        private SpriteRenderer[] lines;
        [SerializeField]
        private Sprite[] frames;
        [SerializeField]
        private WinningIcon[] winningOverlay;
        [SerializeField]
        private LineScore lineScoreObject;
        private RewardInfo rewardInfo = new RewardInfo();
        /// <summary>
        /// The reel symbol list is read reel by reel, rowsNum entries per reel, so reel k covers
        /// indices 3k to 3k+2 (reel 2 is 6..8), which is how StopReelMessage slices it.
        /// </summary>
        private const int reelsNum = 5;
        private const int rowsNum = 3;

        [SerializeField]
        private GameObject transparentBack;

        private bool timerActive = false;
        /// <summary>
        /// Seconds since the last shown win, compared with timer (1 second) in Update; ApplyWinInfo
        /// sets it back to 0.
        /// </summary>
        private float time = 0f;
        private float timer = 1f;
        /// <summary>
        /// Starts at -1 so that the first increment in WinMessage or Update lands on index 0.
        /// </summary>
        private int currentInfoIndex = -1;
        /// <summary>
        /// Wins collected during the current spin; Update cycles through them, and Reset replaces
        /// the list.
        /// </summary>
        private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();
        CurrentSlotInfo slotInfo;
        /// <summary>
        /// Snapshot of the reel symbols taken in WinSymbolsMessage, read by the sound checks in
        /// WinMessage and by the scatter frames in ApplyWinInfo.
        /// </summary>
        List<int> symbols = new List<int>();

        [SerializeField]
        private UILabel infobox;
        [SerializeField]
        private GameObject bigWinTextGameObject;
        [SerializeField]
        private UILabel bigWin;
        /// <summary>
        /// Free spins still to play, counted down in SpinStartMessage.
        /// </summary>
        int freespin = 0;
        /// <summary>
        /// Value of freespin before the latest decrement, which ReturnFreeSpinValueBeforeDisconnect
        /// restores.
        /// </summary>
        int oldFreespin;
        /// <summary>
        /// Spins awarded in the current free-spin round, used for the "n of total" text; a
        /// retrigger raises it, for example 20 to 40.
        /// </summary>
        int freespinFullCount = 0;
        /// <summary>
        /// first is true when an award starts a round from zero, and last is set when the counter
        /// reaches zero on a spin.
        /// </summary>
        private bool first = false;
        private bool last = false;
        /// <summary>
        /// Running win total, summed over every WinMessage until it is cleared after a normal spin
        /// or by the free-spin end animation.
        /// </summary>
        double totalScore = 0;
        [SerializeField]
        string goodLuckText;
        [SerializeField]
        string creditsWonText;
        [SerializeField]
        string placeYourBetText;
        [SerializeField]
        string freespinOfText;
        /// <summary>
        /// Returns every field, panel and overlay to its idle state and marks the current game as
        /// done.
        /// </summary>
        public override void CloseFreeSpinMessage()
        {
            infobox.text = Localization.Get(goodLuckText, true);

            freespin = 0;
            first = false;
            last = false;
            SlotMenuInfoBar.Win = 0;
            // Stops pending PostSpin, FreeSpin and animation coroutines, plus Invoke calls, so
            // they cannot reopen panels after this reset.
            StopAllCoroutines();
            CancelInvoke();
            HideAllFrames(true);
            infoList = null;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            timerActive = false;
            time = 0;
            totalScore = 0;
            transparentBack.SetActive(false);
            freespinCenterInfoBack.SetActive(false);
            freespinCenterStartInfo.SetActive(false);
            freespinTop.SetActive(false);
            bigWinTextGameObject.SetActive(false);
            bigWin.text = string.Empty;
            freespinFullCount = 0;
            symbols = new List<int>();
            GameState.CurrentGame.IsDone = true;
        }
        // Use this for initialization
        void Start()
        {

            // An object tagged SlotContainer must exist with a CurrentSlotInfo component; its
            // icons are used to redraw the reels when free spins end.
            GameObject slotContainer = GameObject.FindGameObjectWithTag("SlotContainer");
            slotInfo = slotContainer.GetComponent<CurrentSlotInfo>();
            freespinCenterInfoBack.SetActive(false);
            freespinTop.SetActive(false);
            HideAllFrames(true);
            bigWinTextGameObject.SetActive(false);
            freespinCenterStartInfo.SetActive(false);
        }
        public override void StopReelMessage(int key)
        {
            // Reel-stop sounds play only outside free spins; on the final free spin freespin is
            // already 0 but last is true.
            if (freespin <= 0 && !last)
            {
                // Takes the three symbols of reel key and keeps those with id 15, the id that
                // CalcFreeSpinCount counts for awards.
                var scatters = from i in GameState.CurrentGame.ReelSymbols.GetRange(rowsNum * key, rowsNum) where
                         i == 15 select i;

                SoundManager.Instance.Play(scatters.Count() > 0 ? "scatter" : "reel:stop");

                // Key 4 is the last of the five reels, so the looping spin sound ends here.
                if (key == 4)
                {
                    SoundManager.Instance.Stop("reel:spin");
                }
            }
        }
        public override void SpinMessage()
        {
            Reset();
            if (freespin <= 0 && !last)
            {
                infobox.text = Localization.Get(goodLuckText, true);
            }

            SoundManager.Instance.Stop("risk:wait");

            // Shows the carried total, which is nonzero only while a free-spin round is
            // accumulating wins.
            SlotMenuInfoBar.Win = totalScore;
        }

        public override void MaxBetMessage()
        {
            StartCoroutine(ShowGameLines(false));
        }
        public override void LinesMessage(int delta)
        {
            StartCoroutine(ShowGameLines(true));
        }
        private IEnumerator ShowGameLines(bool showLines)
        {
            // Reads Lines only after the current frame has ended.
            yield return new WaitForEndOfFrame();
            var count = GameState.CurrentGame.Lines;
            for (int i = 0; i < lines.Length; i++)
            {
                // With showLines true and count 10, renderers 0 to 9 are on and the rest are off;
                // MaxBetMessage passes false, so only the markers below change.
                lines[i].enabled = i < count && showLines;
                // linesPl is indexed up to lines.Length, so it must be at least as long as lines.
                linesPl[i].SetActive(i < count);
            }
        }
        List<WMWinInfo> infoList;
        public override void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
             // Logs the size of the previous list, because the new one is assigned below.
             LogUtil.D ("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));
             LogUtil.D ("[ReelDecor] rewardInfo => " + rewardInfo);

            this.infoList = infoList;
            symbols = GameState.CurrentGame.ReelSymbols;
            // Passing false keeps the overlays active and clears only their frame sprites.
            HideAllFrames(false);
        }

        private void PlayWinAnimation(WMWinInfo info)
        {
            for (var i = 0; i < reelsNum; i++)
            {
                // winLinesCount may be negative; its absolute value is how many entries of
                // info.symbols (reel positions) are part of the win, for example -3 means the
                // first three.
                if (i < Mathf.Abs(info.winLinesCount))
                {
                    var index = info.symbols[i];
                    var currentSymbol = GameState.CurrentGame.ReelSymbols[index];
                    winningOverlay[index].PlayWinClip(currentSymbol);
                    winningOverlay[index].Show();
                }
            }
            if(info.line==0 && GameState.FreeGame.ScatterScore>0)
            {
                for (int i = 0; i < GameState.CurrentGame.ReelSymbols.Count; i++)
                {
                    if(GameState.CurrentGame.ReelSymbols[i]==15)
                    {
                        winningOverlay[i].PlayWinClip(GameState.CurrentGame.ReelSymbols[i]);
                        winningOverlay[i].Show();
                    }
                }

            }

        }




        public override void WinMessage(WMWinInfo info)
        {
            PlayWinAnimation(info);

            timerActive = true;
            winLinesInfo.Add(info);

            // Only payline wins (line not 0) play a win sound.
            if (info.line != 0)
            {
                string soundKey = Mathf.Abs(info.winLinesCount).ToString();
                // Fixed positions of the symbol snapshot are checked in order, and the first match
                // replaces the key; otherwise the key is the symbol count, for example 4 gives
                // "win:4".
                if (symbols[0] == 10 && symbols[8] == 10 && symbols[11] == 10)
                {
                    soundKey = "special:5aces";
                }
                else if (symbols[1] == 11 && symbols[5] == 11 && symbols[10] == 11)
                {
                    soundKey = "special:5wilds";
                }
                else if (symbols[1] == 0 && symbols[7] == 0 && symbols[12] == 0)
                {
                    soundKey = "special:mastercard";
                }

                    soundKey = "win:" + soundKey;
                SoundManager.Instance.Play(soundKey);
            }
            // Keeps Update's cycle in step, so its next tick moves past the win shown now.
            currentInfoIndex++;
            var amount = info.amount;
            totalScore += amount;
            // The info box shows this win's amount, while the menu bar gets the running total.
            infobox.text = string.Format(Localization.Get(creditsWonText, true), StringUtil.FormatMoney(amount));
            SlotMenuInfoBar.Win = totalScore;
            ApplyWinInfo(info);
            transparentBack.SetActive(true);

        }
        private void Update()
        {
            int size = winLinesInfo.Count;
            if (size > 0)
            {
                time += Time.deltaTime;
                if (time >= timer)
                {
                    time = 0;
                    currentInfoIndex++;
                    // Wraps the index; with 3 wins, index 2 advances to 3 % 3 = 0.
                    currentInfoIndex = currentInfoIndex % size;
                    ApplyWinInfo(winLinesInfo[currentInfoIndex]);
                }
            }
        }
        /// <summary>
        /// Three or more symbol-15 positions anywhere on the reels award 20 spins.
        /// </summary>
        private void CalcFreeSpinCount()
        {
            var scatters = from i in GameState.CurrentGame.ReelSymbols where
                         i == 15 select i;
            int count = scatters.Count();
            var awardedSpins = 0;
            if (count >= 3)
            {
                awardedSpins = 20;
            }
            // first is true only when an award comes with no spins left; if that happens on the
            // last spin, both flags are cleared so the round continues without the intro or end
            // animation.
            first = freespin == 0 && awardedSpins > 0;
            freespin += awardedSpins;
            freespinFullCount += awardedSpins;
            if (last && first)
            {
                last = first = false;
            }
        }



        /// <summary>
        /// Shows the intro panels for 2.5 seconds, then waits 0.8 more, about 3.3 seconds in total.
        /// </summary>
        private IEnumerator FirstFreeSpinAnimation()
        {
            SoundManager.Instance.Play("freespin:background");
            freespinCenterInfoBack.SetActive(true);
            freespinTop.SetActive(true);
            freespinCenterStartInfo.SetActive(true);
            yield return new WaitForSeconds(2.5f);
            freespinCenterStartInfo.SetActive(false);
            freespinCenterInfoBack.SetActive(false);
            yield return new WaitForSeconds(0.8f);
        }

        IEnumerator AnimateEndFreeGame()
        {
            SoundManager.Instance.Stop("freespin:background");
            SoundManager.Instance.Play("freespin:end");

            // Refills the reels with the slot's stored icons before showing the round total for 3
            // seconds; after that the totals are cleared.
            SlotController.SlotReelsManager.FillIcons(slotInfo.icons);
            SlotController.SlotReelsManager.RedrawReels();
            Reset();
            freespinTop.SetActive(true);
            freespinCenterInfoBack.SetActive(true);
            bigWin.text = StringUtil.FormatMoney(totalScore);
            bigWinTextGameObject.SetActive(true);
            yield return new WaitForSeconds(3);
            bigWin.text = string.Empty;
            bigWinTextGameObject.SetActive(false);
            freespinTop.SetActive(false);
            freespinCenterInfoBack.SetActive(false);
            freespinFullCount = 0;
            totalScore = 0;
        }

        private IEnumerator FreeSpin()
        {
            if (first && !last)
            {
                yield return StartCoroutine(FirstFreeSpinAnimation());
            }
            else
            {
                // last is cleared before the end animation starts, so a later spin does not run it
                // again.
                var currentLast = last;
                if (last)
                {
                    last = false;
                }
                if (currentLast)
                {
                    yield return StartCoroutine(AnimateEndFreeGame());
                }
            }
            yield return new WaitForSeconds(1);
        }
        private void OnEnable()
        {
            Reset();
            infobox.text = Localization.Get(goodLuckText, true);
            StartCoroutine(PostEnable());
            SoundManager.Instance.Stop("risk:wait");
        }
        /// <summary>
        /// Waits two frame ends before reading Lines for the markers.
        /// </summary>
        private IEnumerator PostEnable()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            var linesCount = GameState.CurrentGame.Lines;
            for (int i = 0; i < lines.Length; i++)
            {
                linesPl[i].SetActive(i < linesCount);
            }
        }
        /// <summary>
        /// Clears the shown wins and overlays only; totalScore and the free-spin counters are left
        /// alone.
        /// </summary>
        private void Reset()
        {
            LogUtil.D("[ReelsDecor] Reset, timer active => " + timerActive);
            lineScoreObject.gameObject.SetActive(false);
            timerActive = false;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            HideAllFrames(true);
            transparentBack.SetActive(false);
        }

        public override void SpinStartMessage()
        {
            // Saved before the decrement so a disconnect can undo it.
            oldFreespin = freespin;
            Reset();
            if (freespin > 0)
            {
                freespin--;
                if (freespin == 0)
                {
                    last = true;
                }
                // With freespinFullCount 20 and freespin 19 after the decrement, the text reads 1
                // of 20.
                infobox.text = string.Format(Localization.Get(freespinOfText, true), freespinFullCount - freespin, freespinFullCount);
            }
            else
            {
                SoundManager.Instance.Play("reel:spin");
                infobox.text = Localization.Get(goodLuckText, true);
            }
        }

        public override void ShowWinLinesCompletedMessage()
        {
            CalcFreeSpinCount();
            StartCoroutine(PostSpin());
        }
        public override void ReturnFreeSpinValueBeforeDisconnect()
        {
            freespin = oldFreespin;
        }
        private IEnumerator PostSpin()
        {
            // IsDone stays false until the coroutine ends, including during the free-spin
            // animations.
            GameState.CurrentGame.IsDone = false;
            // Any payline or scatter win gets a one-second pause before the summary text.
            if (GameState.CurrentGame.WinLinesLength.Count > 0 || GameState.FreeGame.ScatterScore > 0)
            {
                yield return new WaitForSeconds(1f);
            }
            if (totalScore > 0)
            {
                infobox.text = string.Format(Localization.Get(creditsWonText, true), StringUtil.FormatMoney(totalScore));
            }
            // During a round, or on its final spin, shown wins are cleared and FreeSpin runs;
            // otherwise the total is dropped at the end of the spin.
            if (freespin > 0 || last)
            {
                HideAllFrames(true);
                winLinesInfo.Clear();
                SlotController.SlotLinesManager.ResetState();
                StartCoroutine(OverrideInfoBar());
                yield return StartCoroutine(FreeSpin());
            }
            else
            {
                totalScore = 0;
                if (GameState.CurrentGame.WinLines.Count == 0)
                {
                    infobox.text = Localization.Get(placeYourBetText, true);
                }
            }
            GameState.CurrentGame.IsDone = true;
        }

        /// <summary>
        /// Writes the total after the frame ends, replacing any value set to the menu bar earlier
        /// in that frame.
        /// </summary>
        private IEnumerator OverrideInfoBar()
        {
            yield return new WaitForEndOfFrame();
            SlotMenuInfoBar.Win = totalScore;
        }
        private void ApplyWinInfo(WMWinInfo info)
        {
            time = 0;
            HideAllFrames();
            // Line numbers are 1-based indices into frames and lines; the score label is anchored
            // at the first winning position.
            if (info.line > 0)
            {
                var frame = frames[info.line - 1];
                var symbolsIndexes = info.symbols;
                currentLine = lines[info.line - 1];
                currentLine.enabled = true;
                if (!lineScoreObject.gameObject.activeSelf)
                {
                    lineScoreObject.gameObject.SetActive(true);
                }
                lineScoreObject.Set(frame, StringUtil.FormatMoney(info.amount), winningOverlay[symbolsIndexes[0]].transform);
                for (var i = 0; i < reelsNum; i++)
                {
                    if (i < Mathf.Abs(info.winLinesCount))
                    {
                        winningOverlay[symbolsIndexes[i]].ShowFrame(frame);
                    }
                }
            }
            else
            {
                // A scatter win has no line, so the label is hidden and every symbol-15 position
                // gets frames[1].
                lineScoreObject.gameObject.SetActive(false);
                Sprite frame = frames[1];
                for (var i = 0; i < symbols.Count; i++)
                {
                    if (symbols[i] == 15)
                    {
                        winningOverlay[i].ShowFrame(frame);
                    }
                }
            }
        }

        /// <summary>
        /// full also hides the score label and fully resets each overlay; otherwise the overlays
        /// only lose their frames.
        /// </summary>
        private void HideAllFrames(bool full = false)
        {
            if (currentLine != null)
            {
                currentLine.enabled = false;
                currentLine = null;
            }
            if (full)
            {
                lineScoreObject.gameObject.SetActive(false);
            }
            foreach (var renderer in lines)
            {
                renderer.enabled = false;
            }
            foreach (var overlay in winningOverlay)
            {
                if (full)
                {
                    overlay.Hide();
                }
                else
                {
                    overlay.HideFrame();
                }
            }
        }
    }





}
