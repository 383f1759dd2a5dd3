/*
 * Drives the reel-area display of a five-reel slot: the win-line sprites, the win overlay on each
 * cell, the info box text, the running win total and the free-spin sequence. It reacts to events
 * routed through BaseSlotBehaviour. StopReelMessage copies the reel symbols, WinMessage adds each
 * win to a list that Update cycles through once per second, and ShowWinLinesCompletedMessage
 * counts any awarded free spins and starts PostSpin. SpinStartMessage uses up one free spin and
 * flags the last one, and PostSpin then plays the intro or end animation.
 * GameState.CurrentGame.IsDone is cleared while PostSpin runs and set again when it finishes or
 * when CloseFreeSpinMessage resets everything.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DalveRa;

namespace Bananas
{
    public class ReelsDecor : BaseSlotBehaviour
    {
        /// <summary>
        /// Indexed in step with lines: ShowGameLines loops over lines.Length and indexes this array
        /// too, so it needs at least as many entries as lines. An entry stays active for every
        /// active bet line, even when the matching line sprite is hidden.
        /// </summary>
        [SerializeField] private GameObject[] linesPl;
        [SerializeField] private UILabel topTableLabel;

        /// <summary>
        /// The line sprite that ApplyWinInfo last enabled, kept so HideAllFrames can switch it off
        /// and clear it.
        /// </summary>
        private SpriteRenderer currentLine;

        [SerializeField] private SpriteRenderer[] lines;
        [SerializeField] private Sprite[] frames;
        /// <summary>
        /// Indexed by cell position, the same positions as reelSymbols and the entries of
        /// WMWinInfo.symbols.
        /// </summary>
        [SerializeField] private WinningIcon[] winningOverlay;

        /// <summary>
        /// Caps the loops over info.symbols, so at most five cells of a win line get an animation
        /// or a frame.
        /// </summary>
        private const int reelsNum = 5;
        private const int rowsNum = 3;
        /// <summary>
        /// Wins received during the current spin. Update rotates through them, and Reset swaps in a
        /// fresh list.
        /// </summary>
        private List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();
        /// <summary>
        /// Seconds that each win stays on screen before Update shows the next one; time counts up
        /// toward it.
        /// </summary>
        private float timer = 1f;
        private bool timerActive = false;
        private float time;

        private CurrentSlotInfo slotInfo;

        /// <summary>
        /// Snapshot of GameState.CurrentGame.ReelSymbols, refreshed on every reel stop; position i
        /// matches winningOverlay[i].
        /// </summary>
        private List<int> reelSymbols = new List<int>();

        [SerializeField] private UILabel infobox;
        [SerializeField] private GameObject topObject;
        [SerializeField] private GameObject centerInfoObject;
        [SerializeField] private GameObject centerInfoTextObject;
        [SerializeField] private GameObject centerWinTextObject;
        [SerializeField] private UILabel bigWin;

        /// <summary>
        /// freespin holds the spins left, oldFreespin holds its value before the latest decrement
        /// so it can be restored, and freespinFullCount holds the total awarded in this series,
        /// used for the "n of m" text.
        /// </summary>
        private int freespin;
        private int oldFreespin;
        private int freespinFullCount;

        /// <summary>
        /// first marks the spin that opens a series, and last marks the spin on which the counter
        /// reached zero; FreeSpin consumes both.
        /// </summary>
        private bool first, last;

        /// <summary>
        /// Sum of win amounts. It carries across the spins of a free-spin series and is cleared
        /// after the end animation, or at the end of an ordinary spin.
        /// </summary>
        private double totalScore;

        [SerializeField] private string goodLuckText;
        [SerializeField] private string creditsWonText;
        [SerializeField] private string placeYourBetText;
        [SerializeField] private string freespinOfText;
        [SerializeField] private GameObject transparentBack;
        private List<WMWinInfo> infoList;
        /// <summary>
        /// A value of -1 means nothing is shown yet, so the next increment in WinMessage or Update
        /// lands on index 0.
        /// </summary>
        private int currentInfoIndex = -1;

        private void Start()
        {
            // Needs an object tagged SlotContainer that carries CurrentSlotInfo; without one, the
            // GetComponent call fails on the null result.
            GameObject slotContainer = GameObject.FindGameObjectWithTag("SlotContainer");
            slotInfo = slotContainer.GetComponent<CurrentSlotInfo>();
            HideAllFrames(true);
            LogUtil.D("[ReelsDecor] slotInfo => " + slotInfo);
        }

        /// <summary>
        /// Abandons a free-spin series. It stops coroutines and pending invokes so that a running
        /// PostSpin or animation cannot write over the reset state, then clears counters, flags,
        /// displays and sounds. It sets IsDone itself because the stopped PostSpin will no longer
        /// do so.
        /// </summary>
        public override void CloseFreeSpinMessage()
        {
            infobox.text = Localization.Get(goodLuckText);
            freespin = 0;
            first = false;
            last = false;
            CommonHelper.SlotMenuInfoBar.Win = 0;
            StopAllCoroutines();
            CancelInvoke();

            HideAllFrames(true);
            topTableLabel.text = string.Empty;

            infoList = null;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();

            timerActive = false;
            time = 0;

            topObject.SetActive(false);
            centerInfoObject.SetActive(false);
            centerInfoTextObject.SetActive(false);
            centerWinTextObject.SetActive(false);

            bigWin.text = string.Empty;
            freespinFullCount = 0;
            totalScore = 0;

            transparentBack.SetActive(false);

            SoundManager.Instance.Stop("freespin:start");
            SoundManager.Instance.Stop("freespin:end");

            GameState.CurrentGame.IsDone = true;
        }

        /// <summary>
        /// Runs on every reel stop and copies the whole symbol list each time, ignoring key, so
        /// after the final stop the copy holds the full layout.
        /// </summary>
        public override void StopReelMessage(int key)
        {
            reelSymbols.Clear();
            reelSymbols.AddRange(GameState.CurrentGame.ReelSymbols);
        }

        /// <summary>
        /// Clears the previous spin's win display. It keeps the free-spin info text during a series
        /// or on its last spin, and shows the total carried over so far.
        /// </summary>
        public override void SpinMessage()
        {
            Reset();
            if (freespin <= 0 && !last)
            {
                infobox.text = Localization.Get(goodLuckText);
            }
            SoundManager.Instance.Stop("risk:wait");
            topTableLabel.text = StringUtil.FormatMoney(totalScore, false);
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
        }

        public override void MaxBetMessage()
        {
            StartCoroutine(ShowGameLines(false));
        }

        public override void LinesMessage(int delta)
        {
            StartCoroutine(ShowGameLines(true));
        }

        /// <summary>
        /// Reads the line count only after the end of the frame. With Lines = 3 and showLines true,
        /// sprites 0–2 turn on and the rest off. MaxBetMessage passes false, so only linesPl
        /// reflects the count.
        /// </summary>
        private IEnumerator ShowGameLines(bool showLines)
        {
            yield return new WaitForEndOfFrame();
            int count = GameState.CurrentGame.Lines;
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i].enabled = (i < count) && showLines;
                linesPl[i].SetActive((i < count));
            }
        }

        public override void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            LogUtil.D("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));
            // HideAllFrames(false) drops the frame sprites but leaves the overlay animations
            // running.
            this.infoList = infoList;
            HideAllFrames(false);
        }

        /// <summary>
        /// For each of the first |winLinesCount| reels, symbols[i] is a cell index, used both to
        /// look up that cell's symbol and to pick its overlay. For example, winLinesCount 3
        /// animates the cells in symbols[0..2]; a negative count is treated like its absolute
        /// value.
        /// </summary>
        private void PlayWinAnimation(WMWinInfo info)
        {
            // 処理１　配列にindexが入っている記号の演出を実行
            for (int i = 0; i < reelsNum; i++)
            {
                if (i < Mathf.Abs(info.winLinesCount))
                {
                    int index = info.symbols[i];
                    int symbol = reelSymbols[index];
                    winningOverlay[index].PlayWinClip(symbol);
                    winningOverlay[index].Show();
                }
            }

            // 処理２　スキャッターから引数が呼ばれた際、画面上にあるスキャッターの演出を実行
            if (info.winLinesCount == 0 && GameState.FreeGame.ScatterScore > 0)
            {
                // This branch only plays the clip on every cell holding symbol 13; it does not
                // call Show on those overlays.
                for (int i = 0; i < reelSymbols.Count; i++)
                {
                    int symbol = reelSymbols[i];
                    if (symbol == 13)
                    {
                        winningOverlay[i].PlayWinClip(symbol);
                    }
                }
            }
        }

        /// <summary>
        /// Handles one win. The index is incremented so that it points at this win, which becomes
        /// the place Update advances from. A win with amount 0 is still shown but adds nothing to
        /// the total. The sound key uses the absolute count, for example "win:3".
        /// </summary>
        public override void WinMessage(WMWinInfo info)
        {
            PlayWinAnimation(info);
            timerActive = true;
            transparentBack.SetActive(true);
            winLinesInfo.Add(info);
            currentInfoIndex++;

            if (info.amount > 0)
            {
                totalScore += info.amount;
                topTableLabel.text = StringUtil.FormatMoney(totalScore, false);
                infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(info.amount, false));
                CommonHelper.SlotMenuInfoBar.Win = totalScore;
            }

            ApplyWinInfo(info);
            SoundManager.Instance.Play("win:" + Mathf.Abs(info.winLinesCount));
        }

        private void Update()
        {
            // Runs whenever the list is non-empty. With three wins and the index at 2, after one
            // second the index becomes (2 + 1) % 3 = 0. ApplyWinInfo also zeroes time, so a fresh
            // WinMessage restarts the one-second wait.
            int count = winLinesInfo.Count;
            if (count > 0)
            {
                time += Time.deltaTime;

                if (time >= timer)
                {
                    time = 0;
                    currentInfoIndex++;
                    currentInfoIndex = currentInfoIndex % count;
                    ApplyWinInfo(winLinesInfo[currentInfoIndex]);
                }
            }
        }

        /// <summary>
        /// Counts symbol 13 across the whole layout, not along any one line; three or more award 45
        /// spins. Starting from 0 with four of them: freespin and freespinFullCount become 45 and
        /// first is true. With 10 spins left: freespin becomes 55 and first stays false.
        /// </summary>
        private void CalcFreeSpinCount()
        {
            var scatterCount = reelSymbols.Count(x => x == 13);
            int awardedSpins = scatterCount >= 3 ? 45 : 0;
            first = freespin == 0 && awardedSpins > 0;
            freespin += awardedSpins;
            freespinFullCount += awardedSpins;
            // On the last spin, freespin is 0, so a new award sets first as well. Clearing both
            // flags skips both the intro and the end animation, and the series just continues.
            if (last && first)
            {
                last = first = false;
            }
        }

        /// <summary>
        /// Shows the centre info panel for 2.5 s, then swaps it for the top panel and holds for
        /// another 2 s.
        /// </summary>
        private IEnumerator FirstFreeSpinAnimation()
        {
            SoundManager.Instance.Play("freespin:start");
            centerInfoTextObject.SetActive(true);
            centerWinTextObject.SetActive(false);
            centerInfoObject.SetActive(true);
            yield return new WaitForSeconds(2.5f);
            centerInfoObject.SetActive(false);
            topObject.SetActive(true);
            yield return new WaitForSeconds(2f);
        }

        /// <summary>
        /// Shows the series total in bigWin for 3 s, then clears the total and the series count so
        /// the next series starts from zero.
        /// </summary>
        private IEnumerator AnimateEndFreeGame()
        {
            SoundManager.Instance.Play("freespin:end");
            Reset();
            bigWin.text = StringUtil.FormatMoney(totalScore, false);
            centerInfoTextObject.SetActive(false);
            centerInfoObject.SetActive(true);
            centerWinTextObject.SetActive(true);
            yield return new WaitForSeconds(3f);
            topObject.SetActive(false);
            centerInfoObject.SetActive(false);
            bigWin.text = string.Empty;
            freespinFullCount = 0;
            totalScore = 0;
        }

        /// <summary>
        /// Plays the intro on a series' first spin, or the end animation when last is set; last is
        /// cleared first so it is consumed only once. Every path ends with a 1 s pause.
        /// </summary>
        private IEnumerator FreeSpin()
        {
            if (first && !last)
            {
                yield return StartCoroutine(FirstFreeSpinAnimation());
            }
            else
            {
                bool currentLast = last;
                if (currentLast)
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

        /// <summary>
        /// Each enable clears any win display and queues PostEnable to refresh the line objects.
        /// </summary>
        private void OnEnable()
        {
            Reset();
            infobox.text = Localization.Get(goodLuckText);
            StartCoroutine(PostEnable());
            SoundManager.Instance.Stop("risk:wait");
        }

        private IEnumerator PostEnable()
        {
            // Waits two end-of-frame points before reading the line count.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            int linesCount = GameState.CurrentGame.Lines;
            for (int i = 0; i < linesPl.Length; i++)
            {
                linesPl[i].SetActive((i < linesCount));
            }
        }

        /// <summary>
        /// Clears the win display state, but not the counters, flags or totalScore.
        /// </summary>
        private void Reset()
        {
            LogUtil.D("[ReelsDecor] Reset, timer active => " + timerActive);
            timerActive = false;
            
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            HideAllFrames(true);
            transparentBack.SetActive(false);
        }

        public override void SpinStartMessage()
        {
            // Saved before the decrement so that ReturnFreeSpinValueBeforeDisconnect can undo it.
            // With 45 awarded, the first free spin leaves 44 and shows 1 of 45; the spin that
            // leaves 0 sets last and shows 45 of 45.
            oldFreespin = freespin;
            Reset();
            if (freespin > 0)
            {
                freespin--;
                if (freespin == 0)
                {
                    last = true;
                }

                infobox.text = string.Format(Localization.Get(freespinOfText), freespinFullCount - freespin, freespinFullCount);
            }
            else
            {
                infobox.text = Localization.Get(goodLuckText);
            }
        }

        public override void ShowWinLinesCompletedMessage()
        {
            if (totalScore > 0)
            {
                infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(totalScore, false));
            }
            // Must run after the reel symbols for this spin are final, because PostSpin branches
            // on the freespin and last values it sets.
            CalcFreeSpinCount();
            StartCoroutine(PostSpin());
        }

        public override void ReturnFreeSpinValueBeforeDisconnect()
        {
            freespin = oldFreespin;
        }

        /// <summary>
        /// Keeps IsDone false until the post-spin handling, including any free-spin animation, has
        /// finished.
        /// </summary>
        private IEnumerator PostSpin()
        {
            GameState.CurrentGame.IsDone = false;

            // Pauses one second only when there was a line win or a scatter score.
            if (GameState.CurrentGame.WinLinesLength.Count > 0 || GameState.FreeGame.ScatterScore > 0)
            {
                yield return new WaitForSeconds(1);
            }

            // During a series, and on its final spin, the win display is wiped and the total is
            // kept; otherwise the total is dropped here.
            if (freespin > 0 || last)
            {
                HideAllFrames(true);
                winLinesInfo.Clear();
                CommonHelper.SlotController.SlotLinesManager.ResetState();
                // Writes the total one end of frame later, after the rest of this frame's work.
                StartCoroutine(OverrideInfoBar());
                yield return StartCoroutine(FreeSpin());
            }
            else
            {
                totalScore = 0;
                if (GameState.CurrentGame.WinLines.Count == 0 && GameState.FreeGame.ScatterScore == 0)
                {
                    infobox.text = Localization.Get(placeYourBetText);
                }
            }
            GameState.CurrentGame.IsDone = true;
        }

        private IEnumerator OverrideInfoBar()
        {
            yield return new WaitForEndOfFrame();
            topTableLabel.text = StringUtil.FormatMoney(totalScore, false);
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
        }

        private void ApplyWinInfo(WMWinInfo info)
        {
            // Zeroing time gives the newly shown win a full second before Update replaces it.
            time = 0;
            HideAllFrames();

            if (info.line > 0)
            {
                Sprite frame = frames[info.line - 1];
                int[] winSymbols = info.symbols;

                currentLine = lines[info.line - 1];
                currentLine.enabled = true;

                for (int i = 0; i < reelsNum; i++)
                {
                    if (i < Mathf.Abs(info.winLinesCount))
                    {
                        winningOverlay[winSymbols[i]].ShowFrame(frame);
                    }
                }
            }
            else
            {
                Sprite frame = frames[1];
                for (int i = 0; i < reelSymbols.Count; i++)
                {
                    int symbol = reelSymbols[i];
                    if (symbol == 13)
                    {
                        winningOverlay[i].ShowFrame(frame);
                    }
                }
            }
        }

        /// <summary>
        /// Always hides every line sprite. With full false, overlays only lose their frame, so
        /// animations keep playing; with full true, overlays are reset entirely through Hide.
        /// </summary>
        private void HideAllFrames(bool full = false)
        {
            if (currentLine != null)
            {
                currentLine.enabled = false;
                currentLine = null;
            }

            foreach (SpriteRenderer renderer in lines)
            {
                renderer.enabled = false;
            }

            foreach (WinningIcon overlay in winningOverlay)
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
