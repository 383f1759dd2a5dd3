/*
 * Drives what is drawn over the reels: the win-line frames, the per-line score label, the info bar
 * text and the free-game sequence. Each WinMessage adds a win to winLinesInfo, and Update then
 * cycles through that list, showing one win per second through ApplyWinInfo. Free spins are
 * tracked in freespin, first and last. SpinStartMessage counts a spin down.
 * ShowWinLinesCompletedMessage adds spins won from scatters and starts PostSpin, which plays
 * either the book intro or the expanding-wild and free-line animations, and the end screen after
 * the final spin. totalScore accumulates across a whole free-game run.
 * GameState.CurrentGame.IsDone is held false while PostSpin runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalveRa;

namespace BookOfRa
{
    /// <summary>
    /// Reels decor.
    /// </summary>
    public class ReelsDecor : BaseSlotBehaviour
    {
        // serializable data
        [SerializeField]private GameObject[] linesPl;
        /// <summary>
        /// Backdrop shown while the book opens. OpenBook turns it on and UpBook turns it off.
        /// </summary>
        [SerializeField]private GameObject bookBack;
        /// <summary>
        /// Backdrop shown behind the total-win text on the end-of-free-game screen.
        /// </summary>
        [SerializeField]private GameObject bookBackAfterSpin;
        [SerializeField]private Animator book;
        [SerializeField]private SpriteRenderer bookIco;
        /// <summary>
        /// Icons the book can show, indexed by symbol minus one. The book's final sprite is
        /// bookIcons[wildSymbol - 1].
        /// </summary>
        [SerializeField]private List<Sprite> bookIcons;
        [SerializeField]private UILabel bookLabel;
        /// <summary>
        /// Wins reported during the current spin, in arrival order. Update cycles through them.
        /// Reset and CloseFreeSpinMessage replace the list with a new one rather than clearing it.
        /// </summary>
        private System.Collections.Generic.List<DalveRa.WMWinInfo> winLinesInfo = new System.Collections.Generic.List<DalveRa.WMWinInfo>();
        /// <summary>
        /// The line renderer currently switched on, so HideAllFrames can turn it off again.
        /// </summary>
        private SpriteRenderer currentLine;

        // serializable objects
        [SerializeField]private SpriteRenderer[] lines;
        /// <summary>
        /// Frame sprites indexed by line number minus one. ApplyWinInfo uses frames[1] for scatter
        /// wins.
        /// </summary>
        [SerializeField]private Sprite[] frames;
        /// <summary>
        /// Expanded-wild icon sprites indexed by symbol minus one. SetWildIcon swaps one of them
        /// into the reel icon set for the free game.
        /// </summary>
        [SerializeField]private Sprite[] wildSprites;
        /// <summary>
        /// One overlay per reel cell, indexed like ReelSymbols: reel * rowsNum + row.
        /// </summary>
        [SerializeField]private WinningIcon[] winningOverlay;
        [SerializeField]private LineScore lineScoreObject;
        /// <summary>
        /// Seconds each win stays on screen before Update moves on to the next one.
        /// </summary>
        private float timer = 1f;
        /// <summary>
        /// Set to -1 when no win has been shown yet. WinMessage increments it, so the first win
        /// lands on index 0.
        /// </summary>
        private int currentInfoIndex = -1;
        /// <summary>
        /// Set to -1 outside free games. During a free game it holds the symbol taken from
        /// GameState.FreeGame.WildBonus, used as a 1-based index.
        /// </summary>
        private int wildSymbol = -1;
        /// <summary>
        /// Copy of the reel symbols taken in WinSymbolsMessage. ApplyWinInfo uses it for scatter
        /// frames, and CloseFreeSpinMessage redraws the reels from it.
        /// </summary>
        private List<int> symbols = new List<int>();

        // local constants
        private const int reelsNum = 5;
        private const int rowsNum = 3;

        // serializable objects
        [SerializeField] private GameObject transparentBack;

        // local variables
        private bool timerActive;
        /// <summary>
        /// Time elapsed toward timer. ApplyWinInfo sets it back to 0 whenever it shows a win.
        /// </summary>
        private float time;
        /// <summary>
        /// Found in Start on the object tagged SlotContainer. It holds the base icon set and the
        /// line masks.
        /// </summary>
        private CurrentSlotInfo slotInfo;
        private RewardInfo rewardInfo = new RewardInfo();

        // UI
        [SerializeField] private UILabel infobox;
        [SerializeField] private GameObject bigWinTextGameObject;
        [SerializeField] private UILabel bigWin;

        // free spin
        private int freespin;
        /// <summary>
        /// Value of freespin before the most recent SpinStartMessage, kept so
        /// ReturnFreeSpinValueBeforeDisconnect can undo that decrement.
        /// </summary>
        private int oldFreespin;
        /// <summary>
        /// Total spins awarded in the current free-game run, including retriggers. It is shown as
        /// the denominator in the spin counter.
        /// </summary>
        private int freespinFullCount;
        /// <summary>
        /// Set when the latest result awarded spins while none were left. That triggers the book
        /// intro instead of a normal free-spin animation.
        /// </summary>
        private bool first;
        /// <summary>
        /// Set when the final free spin starts. It tells FreeSpin to play the end screen after that
        /// spin's animations.
        /// </summary>
        private bool last;
        /// <summary>
        /// Win total shown in the info bar. It is cleared after a base-game spin, at the end of a
        /// free game, or when the free game is closed.
        /// </summary>
        private double totalScore;

        // localization

        /// <summary>
        /// The good luck text.
        /// </summary>
        [SerializeField]
        private string goodLuckText;

        /// <summary>
        /// The credits won text.
        /// </summary>
        [SerializeField]
        private string creditsWonText;

        /// <summary>
        /// The place your bet.
        /// </summary>
        [SerializeField]
        private string placeYourBetText;

        /// <summary>
        /// The freespins of.
        /// </summary>
        [SerializeField]
        private string freespinOfText;

        /// <summary>
        /// Latest list passed to WinSymbolsMessage. It is only stored here and cleared by
        /// CloseFreeSpinMessage.
        /// </summary>
        private System.Collections.Generic.List<DalveRa.WMWinInfo> infoList;

        /// <summary>
        /// Abandons any free game in progress and returns every counter, flag, overlay and sound to
        /// the base-game state. Running coroutines and invokes are stopped first, so no pending
        /// animation can undo the reset afterwards.
        /// </summary>
        public override void CloseFreeSpinMessage()
        {
            infobox.text = Localization.Get (goodLuckText);

            freespin = 0;
            first = false;
            last = false;
            CommonHelper.SlotMenuInfoBar.Win = 0;
            StopAllCoroutines ();
            CancelInvoke ();
            HideAllFrames (true);
            infoList = null;
            currentInfoIndex = -1;
            winLinesInfo = new System.Collections.Generic.List<DalveRa.WMWinInfo> ();
            timerActive = false;
            time = 0;
            totalScore = 0;
            transparentBack.SetActive (false);
            bookIco.sprite = null;
            bookLabel.text = string.Empty;
            bigWinTextGameObject.SetActive (false);
            bookBack.SetActive (false);
            bookBackAfterSpin.SetActive (false);
            // The reels are redrawn with the base icon set from the symbols snapshot. To do this,
            // ReelSymbols is swapped for the snapshot only for the RedrawReels call and then
            // restored.
            CommonHelper.SlotController.SlotReelsManager.FillIcons (slotInfo.icons);
            List<int> gameSymbols = DalveRa.GameState.CurrentGame.ReelSymbols;
            DalveRa.GameState.CurrentGame.ReelSymbols = symbols;
            CommonHelper.SlotController.SlotReelsManager.RedrawReels ();
            DalveRa.GameState.CurrentGame.ReelSymbols = gameSymbols;
            wildSymbol = -1;
            book.Play ("Empty");
            book.gameObject.SetActive (false);

            bigWin.text = string.Empty;
            bigWinTextGameObject.SetActive (false);
            freespinFullCount = 0;
            symbols = new List<int>();
            SoundManager.Instance.Stop ("freespin:music");
            SoundManager.Instance.Stop ("bonus:afterwinspin");

            // Marks the round as finished, just as PostSpin does at its end.
            GameState.CurrentGame.IsDone = true;
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        private void Start () {
            // Assumes an object tagged SlotContainer carries a CurrentSlotInfo component.
            GameObject slotContainer = GameObject.FindGameObjectWithTag ("SlotContainer");
            slotInfo = slotContainer.GetComponent<CurrentSlotInfo> ();
            bookIco.sprite = null;
            bookLabel.text = string.Empty;
            HideAllFrames (true);
            bigWinTextGameObject.SetActive (false);
        }

        /// <summary>
        /// Spin message.
        /// </summary>
        public override void SpinMessage () {
            Reset ();
            // During free spins, or on the final one, the info box keeps the spin counter that
            // SpinStartMessage wrote, instead of showing the good-luck text.
            if (freespin <= 0 && !last) {
                infobox.text = Localization.Get (goodLuckText);
            }
            DalveRa.SoundManager.Instance.Stop ("risk:wait");
            // Shows the running total so an ongoing free-game win stays visible while the reels
            // spin.
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
        }

        /// <summary>
        /// Set max bet.
        /// </summary>
        public override void MaxBetMessage () {
            // With false, no line overlays are drawn, but the line markers for the current line
            // count still update.
            StartCoroutine (ShowGameLines (false));
        }

        /// <summary>
        /// Lines this instance.
        /// </summary>
        public override void LinesMessage (int delta) {
            StartCoroutine (ShowGameLines (true));
        }

        /// <summary>
        /// Waits until the end of the frame before reading GameState.CurrentGame.Lines. Lines below
        /// the count get their marker, and also their overlay when showLines is true. The loop runs
        /// over lines.Length and indexes linesPl with the same index, so linesPl must be at least
        /// as long as lines.
        /// </summary>
        private IEnumerator ShowGameLines (bool showLines) {
            yield return new WaitForEndOfFrame ();
            int count = DalveRa.GameState.CurrentGame.Lines;
            for (int i = 0; i < lines.Length; i++) {
                lines [i].enabled = i < count && showLines;
                linesPl[i].SetActive(i < count);
            }
        }

        /// <summary>
        /// Set winning symbols.
        /// </summary>
        public override void WinSymbolsMessage (List<DalveRa.WMWinInfo> infoList) {
            LogUtil.D ("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));

            // The reel symbols are copied here rather than referenced, so later changes to
            // ReelSymbols do not affect scatter framing or the redraw in CloseFreeSpinMessage.
            this.infoList = infoList;
            symbols.Clear();
            symbols.AddRange(DalveRa.GameState.CurrentGame.ReelSymbols);
            HideAllFrames (false);
        }

        /// <summary>
        /// info.symbols holds cell indices into ReelSymbols. Only the first |winLinesCount| of them
        /// belong to the win, so a count of -3 animates three cells, the same as 3.
        /// </summary>
        private void PlayWinAnimation(DalveRa.WMWinInfo info)
        {
            for (int i = 0; i < reelsNum; i++)
            {
                if (i < Mathf.Abs(info.winLinesCount))
                {
                    int symbolIndex = info.symbols[i];
                    int symbol = DalveRa.GameState.CurrentGame.ReelSymbols[symbolIndex];
                    // During a free game, or on its final spin, cells showing the chosen wild play
                    // its free-game clip instead of the normal win clip.
                    if (freespin > 0 || last)
                    {
                        if (symbol == wildSymbol)
                        {
                            winningOverlay[symbolIndex].PlayFreeGameClip(symbol);
                        }
                        else
                        {
                            winningOverlay[symbolIndex].PlayWinClip(symbol);
                        }
                    }
                    else
                    {
                        winningOverlay[symbolIndex].PlayWinClip(symbol);
                    }
                    winningOverlay[symbolIndex].Show();
                }
            }
            // Play scatter animation for 0 score
            if (info.winLinesCount == 0 && DalveRa.GameState.FreeGame.ScatterScore > 0)
            {
                for (int i = 0; i < DalveRa.GameState.CurrentGame.ReelSymbols.Count; i++)
                {
                    if (DalveRa.GameState.CurrentGame.ReelSymbols[i] == 10)
                    {
                        winningOverlay[i].PlayWinClip(DalveRa.GameState.CurrentGame.ReelSymbols[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Records a win, adds its amount to totalScore, shows it straight away, and lets Update
        /// cycle it with the other wins from this spin. The info box shows this win's amount, while
        /// the info bar shows the running total.
        /// </summary>
        public override void WinMessage(DalveRa.WMWinInfo info)
        {
            PlayWinAnimation(info);
            timerActive = true;
            winLinesInfo.Add(info);
            // This points the index at the entry just added, so Update's next step moves on to the
            // entry after it, wrapping back to 0.
            currentInfoIndex++;

            var amount = info.amount;
            totalScore += amount;
            infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(amount));
            CommonHelper.SlotMenuInfoBar.Win = totalScore;

            ApplyWinInfo(info);
            transparentBack.SetActive(true);
            if (info.line > 0)
            {
                // Only the length reaches LinePlay. A win of 3 plays "win:3", and so does a count
                // of -3.
                int numSymbol = 10;
                for (int i = 0; i < reelsNum; i++)
                {
                    if (i < Mathf.Abs(info.winLinesCount) && info.symbols[i] != 10)
                    {
                        numSymbol = info.symbols[i];
                    }
                }
                LinePlay(Mathf.Abs(info.winLinesCount), numSymbol - 1);
            }
        }

        /// <summary>
        /// numSymbol does not affect the clip. The sound key is only "win:" plus the length, so a
        /// length of 4 plays "win:4".
        /// </summary>
        private void LinePlay(int lenght, int numSymbol)
        {
            DalveRa.SoundManager.Instance.Play ("win:" + lenght);
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        private void Update () {
            // Nothing cycles until at least one win arrives. With three wins and the index at 2,
            // the next tick computes 3 % 3 = 0 and shows the first win again.
            int count = winLinesInfo.Count;
            if (count > 0) {
                time += Time.deltaTime;
                if (time >= timer) {
                    time = 0;
                    currentInfoIndex++;
                    currentInfoIndex = currentInfoIndex % count;
                    ApplyWinInfo (winLinesInfo [currentInfoIndex]);
                }
            }
        }

        /// <summary>
        /// Three or more scatters (symbol 10) anywhere among the cells award 10 spins. first is set
        /// only if no spins were left, which starts a new run.
        /// </summary>
        private void CalcFreeSpinCount() {
            int scatterNum = DalveRa.GameState.CurrentGame.ReelSymbols.Count(i => i == 10);
            int numFreeSpins = scatterNum >= 3 ? 10 : 0;
            first = freespin == 0 && numFreeSpins > 0;
            freespin += numFreeSpins;
            freespinFullCount += numFreeSpins;
            // Both flags are set when scatters land on the final free spin, which retriggers the
            // game. Clearing both continues the run without a second intro and without the end
            // screen.
            if (last && first) {
                last = first = false;
            }
            // The wild symbol is drawn only at the start of a run and is kept through retriggers.
            wildSymbol = first ? DalveRa.GameState.FreeGame.WildBonus : wildSymbol;
        }

        /// <summary>
        /// Intro sequence for a new free game, timed with fixed waits: tunnel clips on the
        /// scatters, book opening, random icon shuffle, book lifting, then the wild icon swapped
        /// into the reels. It takes at least 7 seconds in total.
        /// </summary>
        private IEnumerator FirstFreeSpinAnimation () {
            DalveRa.SoundManager.Instance.Play ("freespin:music");
            TunnelAnimate();
            yield return new WaitForSeconds (2.5f);
            OpenBook();
            yield return new WaitForSeconds (0.8f);
            yield return StartCoroutine (BookAnimate ());
            yield return new WaitForSeconds (0.7f);
            UpBook();
            yield return new WaitForSeconds (2.0f);
            SetWildIcon();
        }

        private void TunnelAnimate()
        {
            DalveRa.SoundManager.Instance.Play ("bonus:tunnel");
            for (int i = 0; i < DalveRa.GameState.CurrentGame.ReelSymbols.Count; i++)
            {
                if (DalveRa.GameState.CurrentGame.ReelSymbols[i] == 10)
                {
                    winningOverlay[i].PlayTunnelClip();
                }
            }
        }

        private void OpenBook()
        {
            DalveRa.SoundManager.Instance.Play ("bonus:book:open");
            bookBack.SetActive (true);
            book.transform.localPosition = new Vector3 (0, -0.5f, 0);
            book.gameObject.SetActive (true);
            book.Play ("openbook");
        }

        /// <summary>
        /// Shows ten random icons at 0.1-second intervals. Each icon picked is removed from the
        /// pool, and the one shown before it is put back, so consecutive picks differ. The book
        /// then settles on the real wild symbol and shows its pay table.
        /// </summary>
        private IEnumerator BookAnimate()
        {
            var icons = new List<Sprite>(bookIcons);
            for (int i = 0; i < 10; i++)
            {
                if (bookIco.sprite != null)
                {
                    icons.Add(bookIco.sprite);
                }
                bookIco.sprite = icons[UnityEngine.Random.Range(0, bookIcons.Count)];
                icons.Remove(bookIco.sprite);
                DalveRa.SoundManager.Instance.Play ("bonus:book:choicesym");
                yield return new WaitForSeconds(0.1f);
            }
            // wildSymbol is 1-based, so symbol 4 shows bookIcons[3].
            bookIco.sprite = bookIcons[wildSymbol - 1];
            bookLabel.text = rewardInfo.GetLabel(wildSymbol, DalveRa.GameState.CurrentGame.Bet, DalveRa.GameState.CurrentGame.Lines);
        }

        private void UpBook()
        {
            DalveRa.SoundManager.Instance.Play ("bonus:afterbook");
            bookBack.SetActive(false);
            book.Play("upbook");
        }

        /// <summary>
        /// The first ten base icons are copied so slotInfo.icons itself stays unchanged. Only the
        /// wild symbol's entry is replaced. CloseFreeSpinMessage and AnimateEndFreeGame restore the
        /// base set.
        /// </summary>
        private void SetWildIcon()
        {
            var icons = new Sprite[10];
            Array.Copy(slotInfo.icons, icons, 10);
            icons[wildSymbol - 1] = wildSprites[wildSymbol - 1];
            CommonHelper.SlotController.SlotReelsManager.FillIcons(icons);
        }

        /// <summary>
        /// Expands the wild symbol to whole reels. The reels containing it are counted once each,
        /// and expansion only happens when their number reaches the symbol's minimum win length.
        /// Example: wild 4 has three pay entries, so it needs 3 reels. Cells 1, 4 and 13 give reels
        /// 0, 1 and 4, which is enough. sym is changed in place, so AnimateFreeLines sees the
        /// expanded wilds.
        /// </summary>
        private IEnumerator AnimateWildReels(List<int> sym)
        {
            HideAllFrames(false);
            var reels = new List<int>();
            for (int i = 0; i < sym.Count; i++)
            {
                if (sym[i] == wildSymbol)
                {
                    reels.Add(i / rowsNum);
                }
            }
            reels = reels.Distinct().ToList();
            int minLenght = rewardInfo.GetMinLineLength(wildSymbol);
            if (reels.Count >= minLenght)
            {
                foreach (var reel in reels)
                {
                    // All expanded cells start their clips first and are then revealed one at a
                    // time, 0.2 seconds apart, each with its own sound.
                    for (int k = 0; k < rowsNum; k++)
                    {
                        int index = reel * rowsNum + k;
                        winningOverlay[index].PlayFreeGameClip(wildSymbol);
                        sym[index] = wildSymbol;
                    }
                }

                foreach (var reel in reels)
                {
                    for (int k = 0; k < rowsNum; k++)
                    {
                        int index = reel * rowsNum + k;
                        winningOverlay[index].Show();
                        DalveRa.SoundManager.Instance.Play ("bonus:wildsym");
                        yield return new WaitForSeconds(0.2f);
                    }
                }
            }
        }

        /// <summary>
        /// freelines holds 1-based line numbers. fgScore is split evenly across them, so 90 over 3
        /// lines shows 30 each.
        /// </summary>
        private IEnumerator AnimateFreeLines (List<int> sym, List<int> freelines, double fgScore) {
            // Each line is framed in turn, 0.2 seconds apart. Only the wild cells on it get the
            // frame, and the score label is placed on the first of them.
            foreach (int freeLine in freelines)
            {
                HideAllFrames(false);

                currentLine = lines[freeLine - 1];
                currentLine.enabled = true;
                var frame = frames[freeLine - 1];
                var line = new List<int>();
                // Bit k of the mask marks cell k as part of the line. The loop below reads line[k]
                // for each of the five reels, so every mask must have at least five bits set.
                int lineMask = slotInfo.linesIndex[freeLine - 1];
                for (int k = 0; k < rowsNum * reelsNum; k++)
                {
                    if (((1 << k) & lineMask) != 0)
                    {
                        line.Add(k);
                    }
                }

                bool firstWinSym = true;

                var score = fgScore / freelines.Count;
                totalScore += score;
                // The info box shows the accumulated total, not just this line's share, unlike
                // WinMessage.
                infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(totalScore));
                CommonHelper.SlotMenuInfoBar.Win = totalScore;

                for (int k = 0; k < reelsNum; k++) {

                    // calculate anim for lines
                    if (sym[line[k]] == wildSymbol)
                    {
                        if (firstWinSym) {
                            firstWinSym = false;
                            if (!lineScoreObject.gameObject.activeSelf) {
                                lineScoreObject.gameObject.SetActive (true);
                            }
                            lineScoreObject.Set(frame, StringUtil.FormatMoney(score), winningOverlay[line[k]].transform);
                        }
                        winningOverlay[line[k]].ShowFrame(frame);
                    }
                }
                DalveRa.SoundManager.Instance.Play ("bonus:winline");
                yield return new WaitForSeconds(0.2f);
            }
            // The after-win sound plays only if at least one free line was shown.
            // CloseFreeSpinMessage stops it.
            if (freelines.Count > 0)
            {
                DalveRa.SoundManager.Instance.Play ("bonus:afterwinspin");
            }
        }

        /// <summary>
        /// Restores the base icons and reels and clears the book. It then shows the run's total for
        /// 6 seconds before clearing freespinFullCount and totalScore.
        /// </summary>
        private IEnumerator AnimateEndFreeGame()
        {
            DalveRa.SoundManager.Instance.Play ("bonus:end");
            CommonHelper.SlotController.SlotReelsManager.FillIcons(slotInfo.icons);
            CommonHelper.SlotController.SlotReelsManager.RedrawReels();
            Reset();
            wildSymbol = -1;
            book.Play("Empty");
            book.gameObject.SetActive(false);
            bookIco.sprite = null;
            bookLabel.text = string.Empty;
            bigWin.text = StringUtil.FormatMoney(totalScore);
            bigWinTextGameObject.SetActive(true);
            bookBackAfterSpin.SetActive(true);
            yield return new WaitForSeconds(6);
            bookBackAfterSpin.SetActive(false);
            bigWin.text = string.Empty;
            bigWinTextGameObject.SetActive(false);

            freespinFullCount = 0;
            totalScore = 0;
        }

        /// <summary>
        /// On the first spin of a run, only the intro plays, since wins are not animated yet.
        /// Otherwise the spin's symbols, free lines and first free-game score are copied, the wilds
        /// expand, and the free lines are animated. Missing lists or scores count as empty or zero.
        /// </summary>
        private IEnumerator FreeSpin () {
            if (first && !last)
            {
                yield return StartCoroutine (FirstFreeSpinAnimation ());
            }
            else
            {
                List<int> sym = new List<int>();
                if (DalveRa.GameState.CurrentGame.ReelSymbols != null) {
                    sym.AddRange(DalveRa.GameState.CurrentGame.ReelSymbols);
                }
                var freelines = new List<int>();
                if (DalveRa.GameState.FreeGame.FreeLines != null)
                {
                    freelines.AddRange(DalveRa.GameState.FreeGame.FreeLines);
                }
                double fgScore = 0;
                if (DalveRa.GameState.FreeGame.FgScores != null) {
                    fgScore = DalveRa.GameState.FreeGame.FgScores.FirstOrDefault();
                }
                // last is captured and cleared before the animations begin, so the final spin
                // plays the end screen only once, from this captured value.
                var currentLast = last;
                if (currentLast) {
                    last = false;
                }
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(AnimateWildReels(sym));

                yield return StartCoroutine(AnimateFreeLines(sym, freelines, fgScore));

                if (currentLast) {
                    yield return StartCoroutine(AnimateEndFreeGame());
                }
            }
            yield return new WaitForSeconds(1f);
        }

        /// <summary>
        /// Raises the enable event.
        /// </summary>
        private void OnEnable () {
            // Clears any leftover win display whenever the component turns on, then refreshes the
            // line markers two frames later.
            Reset ();
            infobox.text = Localization.Get (goodLuckText);
            StartCoroutine (PostEnable ());
            DalveRa.SoundManager.Instance.Stop ("risk:wait");
        }

        private IEnumerator PostEnable ()
        {
            yield return new WaitForEndOfFrame ();
            yield return new WaitForEndOfFrame ();
            int linesCount = DalveRa.GameState.CurrentGame.Lines;
            for (int i = 0; i < linesPl.Length; i++) {
                linesPl[i].SetActive(i < linesCount);
            }
        }

        /// <summary>
        /// Reset this instance.
        /// </summary>
        private void Reset () {
            LogUtil.D ("[ReelsDecor] Reset, timer active => " + timerActive);

            lineScoreObject.gameObject.SetActive (false);
            timerActive = false;
            currentInfoIndex = -1;
            winLinesInfo = new System.Collections.Generic.List<DalveRa.WMWinInfo> ();
            HideAllFrames (true);
            transparentBack.SetActive (false);
        }

        /// <summary>
        /// Remembers the count before decrementing, so ReturnFreeSpinValueBeforeDisconnect can
        /// restore it. The counter shows spins played so far: with 10 awarded and 7 left after the
        /// decrement, it reads 3 of 10.
        /// </summary>
        public override void SpinStartMessage() {
            oldFreespin = freespin;
            Reset();
            if (freespin > 0) {
                freespin--;
                if (freespin == 0) {
                    last = true;
                }
                infobox.text = string.Format(Localization.Get(freespinOfText), freespinFullCount - freespin, freespinFullCount);
                DalveRa.SoundManager.Instance.Play ("freegame:spin:loop");
            } else {
                DalveRa.SoundManager.Instance.Play ("mainspin:loop");
                infobox.text = Localization.Get (goodLuckText);
            }
        }

        /// <summary>
        /// The spin count is recalculated before PostSpin, because PostSpin reads freespin and last
        /// to choose between the free-game and base-game paths.
        /// </summary>
        public override void ShowWinLinesCompletedMessage()
        {
            CalcFreeSpinCount();
            StartCoroutine(PostSpin());
        }        

        public override void ReturnFreeSpinValueBeforeDisconnect() {
            freespin = oldFreespin;
        }

        /// <summary>
        /// Holds IsDone false for the whole post-spin sequence. When the spin had line wins or a
        /// scatter payout, it waits a second first, so the win display stays on screen.
        /// </summary>
        private IEnumerator PostSpin()
        {
            GameState.CurrentGame.IsDone = false;
            if (DalveRa.GameState.CurrentGame.WinLinesLength.Count > 0 || DalveRa.GameState.FreeGame.ScatterScore > 0)
            {
                yield return new WaitForSeconds(1);
            }
            if (totalScore > 0)
            {
                infobox.text = String.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(totalScore));
            }

            if (freespin > 0 || last)
            {
                // In free games, the cycling base-game win display is cleared before the free-spin
                // animation takes over the overlays.
                HideAllFrames(true);
                winLinesInfo.Clear();
                CommonHelper.SlotController.SlotLinesManager.ResetState();
                // Writes totalScore to the info bar one frame later, after other updates in the
                // same frame have run.
                StartCoroutine(OverrideInfoBar());
                yield return StartCoroutine(FreeSpin());
            }
            else
            {
                totalScore = 0;
                if (DalveRa.GameState.CurrentGame.WinLines.Count == 0)
                {
                    infobox.text = Localization.Get(placeYourBetText);
                }
            }
            GameState.CurrentGame.IsDone = true;
        }

        private IEnumerator OverrideInfoBar ()
        {
            yield return new WaitForEndOfFrame ();
            CommonHelper.SlotMenuInfoBar.Win = totalScore;
        }

        private void ApplyWinInfo(DalveRa.WMWinInfo info)
        {
            time = 0;
            HideAllFrames(false);

            if (info.line > 0)
            {
                Sprite frame = frames[info.line - 1];
                int[] pos = info.symbols;

                currentLine = lines[info.line - 1];
                currentLine.enabled = true;

                if (!lineScoreObject.gameObject.activeSelf)
                {
                    lineScoreObject.gameObject.SetActive(true);
                }
                lineScoreObject.Set(frame, StringUtil.FormatMoney(info.amount), winningOverlay[pos[0]].transform);

                for (int i = 0; i < reelsNum; i++)
                {
                    if (i < Mathf.Abs(info.winLinesCount))
                    {
                        winningOverlay[pos[i]].ShowFrame(frame);
                    }
                }
            }
            else
            {
                lineScoreObject.gameObject.SetActive(false);
                var frame = frames[1];
                for (int i = 0; i < symbols.Count; i++)
                {
                    if (symbols[i] == 10)
                    {
                        winningOverlay[i].ShowFrame(frame);
                    }
                }
            }
        }

        /// <summary>
        /// With full set to false, only frames and line overlays are cleared, so win animations
        /// keep playing. With full set to true, the score label is also hidden and every overlay is
        /// reset and deactivated.
        /// </summary>
        private void HideAllFrames(bool full = false) {
            if (currentLine != null)
            {
                currentLine.enabled = false;
                currentLine = null;
            }
            if (full)
            {
                lineScoreObject.gameObject.SetActive(false);
            }
            
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i].enabled = false;
            }

            for (int i = 0; i < winningOverlay.Length; i++)
            {
                if (full)
                {
                    winningOverlay[i].Hide();
                }
                else
                {
                    winningOverlay[i].HideFrame();
                }                
            }
        }
    }
}
