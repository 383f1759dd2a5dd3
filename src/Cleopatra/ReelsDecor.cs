/*
 * Drives the reel overlay for one slot from game messages: win frames, line highlights, scatter
 * glow, the info box text and the free-game sequence. WinMessage collects win lines, and Update
 * then cycles them one per second until a spin or reset empties the list. After the win lines
 * finish, CalcFreeSpinCount updates the free-spin counters, and PostSpin then runs FreeSpin.
 * FreeSpin waits for the book clicks handled through AnimationManager and its End* callbacks
 * before the free game starts, and plays the end sequence after the last free spin. State is
 * shared through GameState.CurrentGame and GameState.FreeGame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DalveRa;

namespace Cleopatra
{
    public class ReelsDecor : BaseSlotBehaviour
    {
        /// <summary>
        /// Number of normal icon sprites copied from the slot's icon set when a wild sprite is
        /// swapped in.
        /// </summary>
        private const int ICON_NUM = 13;
        [SerializeField] BookAnimationController book;
        [SerializeField] GameObject afterFreeGameLabel;
        [SerializeField] GameObject mainBG;
        [SerializeField] GameObject freeGameBG;
        [SerializeField] Animator palletAnimation;
        [SerializeField] Animator freeGameLogo;
        [SerializeField] SpriteRenderer freeGameWildIconSprite;
        [SerializeField] Animator freeGameWildIconAnimator;     
        [SerializeField] GameObject[] linesPl;

        [SerializeField] GameObject[] linesShining;
        SpriteRenderer currentLine;

        [SerializeField] SpriteRenderer[] lines;
        [SerializeField] GameObject[] reelsAnimations;
        [SerializeField] Sprite[] frames;
        [SerializeField] Sprite[] wildSprites;
        [SerializeField] Sprite[] wildLogoSprites;
        [SerializeField] WinningIcon[] winningOverlay;

        [SerializeField] LineScore lineScoreObject;

        const int SCATTER = 13;
        const int WILD = 12;
        /// <summary>
        /// Scatters needed among the stopped reels before the anticipation glow lights the next
        /// reel.
        /// </summary>
        const int SCATTER_LIMIT = 2;
        /// <summary>
        /// Chooses which book step AnimationManager runs: 0 shows the free-spin count page and 1
        /// shows the wild page. FreeSpin sets it back to 0 at each free-game intro.
        /// </summary>
        int animationStep = 0;
        RewardInfo rewardInfo = new RewardInfo();
        bool isStartFreeGame = false;
        /// <summary>
        /// Symbol picked as the extra wild for the current free game; it is 0 outside a free game
        /// and is cleared in AnimateEndFreeGame.
        /// </summary>
        int bonusWild = 0;

        private const int reelsNum = 5;
        private const int rowsNum = 3;

        [SerializeField] GameObject transparentBack;

        bool timerActive;

        /// <summary>
        /// Index in winLinesInfo of the line now highlighted; -1 means none, so the first
        /// WinMessage moves it to 0.
        /// </summary>
        int currentInfoIndex = -1;
        List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();
        float time;
        /// <summary>
        /// Seconds each win line stays highlighted before Update shows the next one.
        /// </summary>
        float timer = 1f;

        /// <summary>
        /// Symbol that expands in the free game, or -1 when there is none; it is taken from
        /// FreeGame.WildBonus when free spins are awarded.
        /// </summary>
        int wildSymbol = -1;
        /// <summary>
        /// Copy of the reel symbols taken in WinSymbolsMessage, used for scatter frames and to
        /// redraw the reels when free spins close.
        /// </summary>
        List<int> symbols = new List<int>();
        CurrentSlotInfo slotInfo;

        [SerializeField] UILabel infobox;
        [SerializeField] GameObject bigWinTextGameObject;
        [SerializeField] UILabel bigWin;

        /// <summary>
        /// Free spins still to play; SpinStartMessage decrements it and CalcFreeSpinCount adds
        /// awards to it.
        /// </summary>
        int freespin = 0;
        /// <summary>
        /// Value of freespin before the last decrement, restored by
        /// ReturnFreeSpinValueBeforeDisconnect.
        /// </summary>
        int oldFreespin;
        /// <summary>
        /// Spins awarded by the most recent trigger, shown on the book's first page.
        /// </summary>
        int freespinCount = 0;
        /// <summary>
        /// Total spins awarded in the current free game, including retriggers; it is the
        /// denominator in the "spin X of Y" text.
        /// </summary>
        int freespinFullCount = 0;
        /// <summary>
        /// Free spins started so far in this free game; it is the numerator in the "spin X of Y"
        /// text.
        /// </summary>
        int freespinInfoCount = 0;
        /// <summary>
        /// True when the last result awarded free spins, which makes FreeSpin run the intro
        /// sequence.
        /// </summary>
        bool first = false;
        /// <summary>
        /// True once the final free spin has started; FreeSpin then plays the end sequence unless a
        /// retrigger cleared it.
        /// </summary>
        bool last = false;
        double totalScore = 0d;

        [SerializeField] string goodLuckText;
        [SerializeField] string creditsWonText;
        [SerializeField] string placeYourBetText;
        [SerializeField] string freespinOfText;      

        List<WMWinInfo> infoList;

        /// <summary>
        /// Reset UI elements for normal game when free spin ends.
        /// </summary>
        public override void CloseFreeSpinMessage()
        {
            // Every counter and flag is cleared here, so the next spin starts as a normal game.
            infobox.text = Localization.Get(placeYourBetText);
            freespin = 0;
            first = false;
            last = false;
            freespinInfoCount = 0;

            CommonHelper.SlotMenuInfoBar.Win = 0d;
            // This stops any running FreeSpin, PostSpin or end-animation coroutine of this
            // behaviour, so none of them can later overwrite the reset state.
            StopAllCoroutines();
            CancelInvoke();
            HideAllFrames(true);
            infoList = null;
            currentInfoIndex = -1;
            winLinesInfo = new List<WMWinInfo>();
            timerActive = false;
            time = 0;
            totalScore = 0d;
            transparentBack.SetActive(false);
            SetBonusLabel(false, string.Empty);
            // Restores the normal icons. ReelSymbols is swapped for the stored snapshot just long
            // enough for RedrawReels to paint those symbols, and the game's own list is then put
            // back.
            CommonHelper.SlotController.SlotReelsManager.FillIcons(slotInfo.icons);
            List<int> gameSymbols = GameState.CurrentGame.ReelSymbols;
            GameState.CurrentGame.ReelSymbols = symbols;
            CommonHelper.SlotController.SlotReelsManager.RedrawReels();
            GameState.CurrentGame.ReelSymbols = gameSymbols;
            wildSymbol = -1;
            SetBonusLabel(false, string.Empty);
            freespinFullCount = 0;
            freespinInfoCount = 0;
            symbols = new List<int>();
            SoundManager.Instance.Stop("freespin:music");
            SoundManager.Instance.Stop("bonus:afterwinspin");
            // PostSpin leaves IsDone false while it runs and may have been stopped above, so the
            // flag is released here.
            GameState.CurrentGame.IsDone = true;
        }

        /// <summary>
        /// The big-win text and the after-free-game label are always shown or hidden together; the
        /// text is set even when hiding.
        /// </summary>
        private void SetBonusLabel(bool state, string text)
        {
            bigWin.text = text;
            bigWinTextGameObject.SetActive(state);
            afterFreeGameLabel.SetActive(state);
        }

        private void Start()
        {
            // slotInfo holds the normal icon sprites that CloseFreeSpinMessage, SetWildIcon and
            // AnimateEndFreeGame restore or copy.
            GameObject slotContainer = GameObject.FindGameObjectWithTag("SlotContainer");
            slotInfo = slotContainer.GetComponent<CurrentSlotInfo>();
            HideAllFrames(true);
            bigWinTextGameObject.SetActive(false);
            HideAllLinesShining();
            SetFreeGameLogoContainer(false);
        }

        private void SetMainForeground(bool state)
        {
            // Does nothing unless both backgrounds are assigned; true shows the main background
            // and false shows the free-game one.
            if (mainBG != null && freeGameBG != null)
            {
                mainBG.SetActive(state);
                freeGameBG.SetActive(!state);
            }
        }

        public override void SpinMessage()
        {
            Reset();
            // Counters are only cleared outside a free game. On the final free spin, last keeps
            // them so the end sequence can still use them.
            if (freespin <= 0 && !last)
            {
                freespinInfoCount = 0;
                freespinCount = 0;
                infobox.text = Localization.Get(placeYourBetText);
            }
            SoundManager.Instance.Stop("risk:wait");
            // The info bar shows totalScore, so a free game's running total stays visible from
            // spin to spin.
            StartCoroutine(OverrideInfoBar(totalScore));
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
            // Waits until the end of the frame so GameState.CurrentGame.Lines already holds the
            // new line count.
            yield return new WaitForEndOfFrame();
            int count = GameState.CurrentGame.Lines;
            for (int i = 0; i < lines.Length; i++)
            {
                // Line sprites are drawn only for a line-count change, while the line markers
                // always follow the count; with Lines = 10, indices 0 to 9 are active. linesPl
                // must be at least as long as lines.
                lines[i].enabled = i < count && showLines;
                linesPl[i].SetActive(i < count);
            }
        }

        private void OnEnable()
        {
            Reset();
            infobox.text = Localization.Get(placeYourBetText);
            StartCoroutine(PostEnable());
            SoundManager.Instance.Stop("risk:wait");
            SetMainForeground(true);
        }

        private IEnumerator PostEnable()
        {
            // The line count is read two frames after enabling, not immediately.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            int linesCount = GameState.CurrentGame.Lines;
            for (int i = 0; i < linesPl.Length; i++)
            {
                linesPl[i].SetActive(i < linesCount);
            }
        }
        /// <summary>
        /// Clears the win-line cycle. An empty winLinesInfo stops Update from highlighting
        /// anything.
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
            // Saved before the decrement so that a disconnect can roll the counter back.
            oldFreespin = freespin;
            Reset();
            if (freespin > 0)
            {
                freespinInfoCount++;
                freespin--;
                // For example, with freespin 1 this spin takes it to 0 and marks the free game's
                // last spin.
                if (freespin == 0)
                {
                    last = true;
                }
                infobox.text = string.Format(Localization.Get(freespinOfText), freespinInfoCount, freespinFullCount);             
                SoundManager.Instance.Play("freegame:spin:loop");
            }
            else
            {
                SoundManager.Instance.Play("mainspin:loop");
                infobox.text = Localization.Get(placeYourBetText);
            }
        }

        public override void ShowWinLinesCompletedMessage()
        {
            // Must run before PostSpin, because PostSpin branches on the freespin, last and first
            // values it sets.
            CalcFreeSpinCount();
            StartCoroutine(PostSpin());
        }

        public override void ReturnFreeSpinValueBeforeDisconnect()
        {
            freespin = oldFreespin;
        }

        private IEnumerator PostSpin()
        {
            GameState.CurrentGame.IsDone = false;
            // Waits for the line animations to finish before the info box and free-spin handling
            // change.
            while (!CommonHelper.SlotController.IsEndAnimationLines())
            {
                yield return new WaitForEndOfFrame();
            }
            if (GameState.CurrentGame.TotalWinScore > 0)
            {
                infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(GameState.CurrentGame.TotalWinScore, false));
                StartCoroutine(OverrideInfoBar(GameState.CurrentGame.TotalWinScore));
            }
            // During free spins the win-line cycle is stopped so the intro or end sequence has a
            // clear screen.
            if (freespin > 0 || last)
            {
                HideAllFrames(true);
                winLinesInfo.Clear();
                CommonHelper.SlotController.SlotLinesManager.ResetState();
                StartCoroutine(OverrideInfoBar(GameState.CurrentGame.TotalWinScore));
                
                yield return StartCoroutine(FreeSpin());
            }
            else
            {         
                // In a normal game the accumulated score is dropped once the spin is fully done.
                totalScore = 0d;
                if (GameState.CurrentGame.WinLines.Count == 0)
                {
                    infobox.text = Localization.Get(placeYourBetText);
                }
            }
            GameState.CurrentGame.IsDone = true;
        }


        private IEnumerator OverrideInfoBar(double scores)
        {
            // Sets the info bar win value at the end of the current frame rather than immediately.
            yield return new WaitForEndOfFrame();
            CommonHelper.SlotMenuInfoBar.Win = scores;
        }

        private void ApplyWinInfo(WMWinInfo info)
        {
            time = 0f;
            HideAllFrames(false);
            if (info.line > 0)
            {
                Sprite sprite = frames[info.line - 1];
                int[] positions = info.symbols;
                currentLine = lines[info.line - 1];
                currentLine.enabled = true;
                if (lineScoreObject.gameObject.activeSelf == false)
                    lineScoreObject.gameObject.SetActive(true);
                lineScoreObject.Set(sprite, StringUtil.FormatMoney(info.amount), winningOverlay[positions[0]].transform);

                for (int i = 0; i < reelsNum; i++)
                {
                    // Only the first |winLinesCount| positions of the line get a frame; for a
                    // count of 3, reels 0 to 2 are framed.
                    if (i < Mathf.Abs(info.winLinesCount))
                    {
                        winningOverlay[positions[i]].ShowFrame(sprite);
                        ShowWildCoef(info, GameState.CurrentGame.ReelSymbols[positions[i]], positions[i]);
                    }
                }
            }
            else
            {
                // A win with no line number is treated as a scatter win, and every scatter in the
                // stored snapshot is framed with frames[1].
                lineScoreObject.gameObject.SetActive(false);
                Sprite sprite = frames[1];
                for (int i = 0; i < symbols.Count; i++)
                {
                    if (symbols[i] == SCATTER)
                    {
                        winningOverlay[i].ShowFrame(sprite);
                    }
                }
            }
        }

        /// <summary>
        /// full = true also hides the score label and the whole icon overlay, while false hides
        /// only the frames. Line sprites and scatter glow are cleared in both cases.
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
                icon.HideScatterShining();
            }
        }

        public override void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            LogUtil.D("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));
            // Stores the wins and copies the reel symbols at the moment of the win, so later
            // changes to ReelSymbols do not move the scatter frames.
            this.infoList = infoList;
            symbols.Clear();
            symbols.AddRange(GameState.CurrentGame.ReelSymbols);
            HideAllFrames(false);
        }
       
        private void ShowWildCoef(WMWinInfo info, int symbol, int index)
        {
            // The multiplier is looked up by the win's index and shown only when it is above 1 on
            // a WILD or the free game's bonus wild.
            int wildCoef = GameState.FreeGame.WildCoefs[info.index];
            if (symbol == WILD || symbol == bonusWild)
            {
                if (wildCoef > 1)
                {
                    winningOverlay[index].ShowWildCoef(wildCoef);
                }
            }
        }

        private void PlayWinAnimation(WMWinInfo info)
        {
            for (int i = 0; i < reelsNum; i++)
            {
                if (i < Mathf.Abs(info.winLinesCount))
                {
                    int position = info.symbols[i];
                    int symbol = GameState.CurrentGame.ReelSymbols[position];
                    winningOverlay[position].PlayWinClip(symbol);
                    ShowWildCoef(info, symbol, position);
                    if (symbol == bonusWild)
                    {
                        winningOverlay[position].ShowBonusWild();
                    }
                    winningOverlay[position].Show();
                }
            }
            // A win with no line symbols but a positive ScatterScore animates every scatter on the
            // reels and plays a sound for each one.
            if (info.winLinesCount == 0 && GameState.FreeGame.ScatterScore > 0)
            {
               
                for (int i = 0; i < GameState.CurrentGame.ReelSymbols.Count; i++)
                {
                    if (GameState.CurrentGame.ReelSymbols[i] == SCATTER)
                    {
                        SoundManager.Instance.Play("book:icon:sound");
                        winningOverlay[i].PlayWinClip(GameState.CurrentGame.ReelSymbols[i]);
                    }
                }
            }
        }

        public override void StopReelMessage(int key)
        {
            HideAllLinesShining();        
            // Takes the symbols of reels 0 through key; key 1 gives indices 0 to 5. This local
            // list hides the symbols field.
            List<int> symbols = GameState.CurrentGame.ReelSymbols.GetRange(0, rowsNum * (key + 1));
            bool lineShining = symbols.Count(x => x == SCATTER) >= SCATTER_LIMIT;
            if (lineShining && CheckLineShining())
            {
                ShowShiningIcon(symbols);
                // With two or more scatters on the stopped reels, the next reel (key + 1) glows if
                // a shining object exists for it.
                if (key + 1 <= linesShining.Length - 1)
                {
                    SetLineShiningState(key + 1, true);
                }
            }

            // After the last reel stops, all glow is removed.
            if (key >= reelsNum - 1)
            {
                HideAllIconShining();
                HideAllLinesShining();
            }
        }

        private void HideAllLinesShining()
        {
            if (CheckLineShining())
            {
                for (int i = 0; i < linesShining.Length; i++)
                {
                    SetLineShiningState(i, false);
                }
            }
        }

        private void SetLineShiningState(int key, bool state)
        {
            if (CheckLineShining() && linesShining[key] != null)
            {
                linesShining[key].SetActive(state);
            }
        }

        private bool CheckLineShining()
        {
            // Shining is optional; a missing or empty array turns all the shining helpers into
            // no-ops.
            return linesShining != null && linesShining.Length > 0;
        }
      
        private void HideAllIconShining()
        {
            for (int i = 0; i < winningOverlay.Length; i++)
            {
                winningOverlay[i].HideScatterShining();
            }
        }

        private void ShowShiningIcon(List<int> symbols)
        {
            for (int i = 0; i < symbols.Count; i++)
            {
                // Indices follow the reel-major layout, so index i in the list is the same cell as
                // winningOverlay[i].
                if (symbols[i] == SCATTER && winningOverlay[i] != null)
                {
                    winningOverlay[i].ShowScatterShining();
                }
            }
        }

        /// <summary>
        /// Called once for each win. The amount is added to totalScore, and currentInfoIndex is
        /// advanced so that Update's cycle carries on from this entry.
        /// </summary>
        public override void WinMessage(WMWinInfo info)
        {
            PlayWinAnimation(info);
            timerActive = true;
            winLinesInfo.Add(info);
            currentInfoIndex++;
            double amount = info.amount;
            totalScore += amount;
            infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(amount, false));
            StartCoroutine(OverrideInfoBar(totalScore));
            ApplyWinInfo(info);
            transparentBack.SetActive(true);
            if (info.line > 0)
            {
                int numSymbol = 10;
                for (int i = 0; i < reelsNum; i++)
                {
                    if (i < Mathf.Abs(info.winLinesCount) && info.symbols[i] != 10)
                    {
                        numSymbol = info.symbols[i];
                    }
                }
                LinePlay(info.line, numSymbol - 1);
            }
        }

        private void LinePlay(int lenght, int numSymbol)
        {
            SoundManager.Instance.Play("win:" + lenght);
        }

        private void Update()
        {
            int totalInfo = winLinesInfo.Count;
            // Runs only while there are collected wins and reel symbols.
            if (totalInfo > 0 && GameState.CurrentGame.ReelSymbols.Count > 0)
            {
                time += Time.deltaTime;
                if (time >= timer)
                {
                    time = 0f;
                    currentInfoIndex++;
                    // Wraps around the collected wins; with 3 wins, index 2 advances to 3 % 3 = 0.
                    currentInfoIndex = currentInfoIndex % totalInfo;
                    ApplyWinInfo(winLinesInfo[currentInfoIndex]);
                }
            }
        }


        private void CalcFreeSpinCount()
        {
            int currentFreespin = GameState.FreeGame.FreeGamesCount;
            // Both cases need currentFreespin > 0, so first is true whenever this result awarded
            // free spins, during a free game or not.
            first = ((freespin == 0) && currentFreespin > 0) || (freespin > 0 && currentFreespin > 0);
            if (currentFreespin > 0)
            {               
                freespinFullCount += currentFreespin;
                // A retrigger adds to what is left; with 2 spins remaining and 10 awarded,
                // freespin becomes 12 and freespinFullCount grows by 10.
                freespin += currentFreespin;
                freespinCount = currentFreespin;
            }

            // A retrigger on the final spin cancels the end sequence so the free game goes on.
            if (last && first)
            {
                last = false;
            }

            wildSymbol = first ? GameState.FreeGame.WildBonus : wildSymbol;
        }

        /// <summary>
        /// Waits two seconds, then applies the wild sprite.
        /// </summary>
        private IEnumerator FirstFreeSpinAnimation()
        {
            yield return new WaitForSeconds(2f);
            SetWildIcon();
        }

        private void SetWildIcon()
        {
            Sprite[] sprites = new Sprite[ICON_NUM];
            System.Array.Copy(slotInfo.icons, sprites, ICON_NUM);
            // wildSymbol must be between 1 and ICON_NUM; for wildSymbol 4, sprites[3] is replaced
            // by wildSprites[3].
            sprites[(wildSymbol - 1)] = wildSprites[wildSymbol - 1];
            CommonHelper.SlotController.SlotReelsManager.FillIcons(sprites);
        }

        /// <summary>
        /// Finds the distinct reels that show wildSymbol; a cell's reel is index / 3, so index 7 is
        /// on reel 2. If enough reels are found for a winning line, every cell of those reels plays
        /// the free-game clip and is overwritten in the caller's list with wildSymbol. The cells
        /// are then revealed one by one, 0.2 seconds apart.
        /// </summary>
        private IEnumerator AnimateWildReels(List<int> sym)
        {
            HideAllFrames(false);
            List<int> reels = new List<int>();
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
                    for (int i = 0; i < rowsNum; i++)
                    {
                        int index = reel * rowsNum + i;
                        winningOverlay[index].PlayFreeGameClip(wildSymbol);
                        sym[index] = wildSymbol;
                    }
                }
                foreach (var reel in reels)
                {
                    for (int i = 0; i < rowsNum; i++)
                    {
                        int index = reel * rowsNum + i;
                        winningOverlay[index].Show();
                        SoundManager.Instance.Play("bonus:wildsym");
                        yield return new WaitForSeconds(0.2f);
                    }
                }               
            }
        }

        private IEnumerator AnimateEndFreeGame()
        {
            // bonusWild is cleared and the normal icons restored before the total win is shown for
            // 4 seconds.
            SoundManager.Instance.Play("bonus:end");
            bonusWild = 0;
            CommonHelper.SlotController.SlotReelsManager.FillIcons(slotInfo.icons);
            CommonHelper.SlotController.SlotReelsManager.RedrawReels();
            Reset();
            wildSymbol = -1;
            SetBonusLabel(true, StringUtil.FormatMoney(GameState.CurrentGame.TotalWinScore));
            yield return new WaitForSeconds(4f);           
            SoundManager.Instance.Stop("book:select:icon");
            SoundManager.Instance.Stop("book:select:page");  
            SoundManager.Instance.Stop("bonus:background");          
            // The pallet transition swaps back to the main background before the logo is hidden
            // and the counters are cleared.
            yield return StartCoroutine(SetMainForegroundState(true));
            SetFreeGameLogoContainer(false);
            SetBonusLabel(false, string.Empty);             
            freespinFullCount = 0;
            freespinInfoCount = 0;
            freespin = 0;
            totalScore = 0d;
            yield return new WaitForSeconds(2f);
        }

        /// <summary>
        /// Public entry point for the book click. The first call shows the free-spin count page and
        /// the second shows the wild page.
        /// </summary>
        public void AnimationManager()
        {
            switch (animationStep)
            {
                case 0:
                    FirstStepAnimation();
                    break;
                case 1:
                    SecondStepAnimation();
                    break;
            }
        }

        public void FirstStepAnimation()
        {
            // Sets the step first, so the next AnimationManager call shows the wild page.
            animationStep = 1;
            DisableAllIconButton();
            AnimateBook(true, freespinCount);
            SoundManager.Instance.Stop("book:select:icon");
            SoundManager.Instance.Play("book:select:page");
        }

        public void EndFirstStepAnimation()
        {          
            SoundManager.Instance.Stop("book:select:page");
            // If a bonus wild was awarded, the player must click a scatter again to open the wild
            // page. Otherwise isStartFreeGame is set, which ends FreeSpin's wait.
            if (GameState.FreeGame.WildBonus > 0)
            {
                SoundManager.Instance.Play("book:select:icon");
                ScatterActivateButton(false);
            }
            else
            {
                SoundManager.Instance.Play("bonus:background");
                isStartFreeGame = true;
            }   
        }

        public void SecondStepAnimation()
        {
            DisableAllIconButton();
            // WildBonus is copied into bonusWild here because SetFreeGameLogoContainer later sets
            // it to 0.
            bonusWild = GameState.FreeGame.WildBonus;
            AnimateBook(false, GameState.FreeGame.WildBonus);
            SoundManager.Instance.Stop("book:select:icon");
            SoundManager.Instance.Play("book:select:page");
        }

        public void EndSecondStepAnimation()
        {
            SetFreeGameLogoContainer(true);
            SetWildIcon();
            SoundManager.Instance.Stop("book:select:page");
            SoundManager.Instance.Play("bonus:background");
            // Releases FreeSpin's wait, so the free game starts after 1.5 seconds.
            isStartFreeGame = true;
        }

        private void SetFreeGameLogoContainer(bool isStart)
        {
            if (freeGameWildIconSprite != null && freeGameWildIconAnimator != null)
            {
                if (isStart)
                {
                    SoundManager.Instance.Play("bonus:logo:show");
                    if (GameState.FreeGame.WildBonus > 0)
                    {
                        // For WildBonus 5, wildLogoSprites[4] is shown.
                        freeGameWildIconSprite.sprite = wildLogoSprites[GameState.FreeGame.WildBonus - 1];
                    }    
                    freeGameWildIconAnimator.SetTrigger("Start");
                    freeGameLogo.SetTrigger("Start");
                }
                else
                {
                    freeGameWildIconAnimator.SetTrigger("End");
                    freeGameLogo.SetTrigger("End");
                }
                // WildBonus is zeroed on every start or end, including the call from Start, so any
                // code that reads it must run before this.
                GameState.FreeGame.WildBonus = 0;
            }
        }

        private void AnimateBook(bool isFreeSpinCount, int symbol)
        {
            if (book != null)
            {
                book.transform.gameObject.SetActive(true);
                // Shows the count page when isFreeSpinCount is true; otherwise symbol is the wild
                // to show.
                book.ShowIcon(isFreeSpinCount, symbol);
            }          
        }

        private void DisableAllIconButton()
        {
            for (int i = 0; i < winningOverlay.Length; i++)
            {
                winningOverlay[i].HideButton();
            }
        }

        private void ScatterAnimate()
        {
            for (int j = 0; j < GameState.CurrentGame.ReelSymbols.Count; j++)
            {
                if (GameState.CurrentGame.ReelSymbols[j] == SCATTER)
                {
                    winningOverlay[j].PlayWinClip(SCATTER);
                    SoundManager.Instance.Play("book:icon:sound");
                }
            }
        }

        /// <summary>
        /// Every scatter cell gets a button; true asks for the free-spin count click and false asks
        /// for the wild click.
        /// </summary>
        private void ScatterActivateButton(bool isCountFreeGame)
        {
            for (int j = 0; j < GameState.CurrentGame.ReelSymbols.Count; j++)
            {
                if (GameState.CurrentGame.ReelSymbols[j] == SCATTER)
                {
                    if (isCountFreeGame)
                    {
                        infobox.text = Localization.Get("click_book_for_free_spin");
                        winningOverlay[j].ShowCountFreeGameButton();
                    }
                    else
                    {
                        infobox.text = Localization.Get("click_book_for_wild");
                        winningOverlay[j].ShowWildButton();
                    }
                }
            }
        }

        private IEnumerator SetMainForegroundState(bool state)
        {
            if (palletAnimation != null)
            {
                // The pallet animation runs and the background swaps 1.5 seconds later; false
                // shows the free-game background.
                palletAnimation.SetTrigger("Animate");
            }            
            SoundManager.Instance.Play("bonus:pallet:down");
            yield return new WaitForSeconds(1.5f);
            SetMainForeground(state);
        }

        private IEnumerator FreeSpin()
        {
            if (first)
            {
                // FreeGamesCount is cleared once CalcFreeSpinCount has already added it to
                // freespin.
                GameState.FreeGame.FreeGamesCount = 0;
                isStartFreeGame = false;
                animationStep = 0;
                ScatterAnimate();
                yield return new WaitForSeconds(2.5f);
                yield return StartCoroutine(SetMainForegroundState(false));
                ScatterActivateButton(true);
                yield return new WaitForSeconds(1.2f);
                SoundManager.Instance.Play("book:select:icon");
                // Waits frame by frame until EndFirstStepAnimation or EndSecondStepAnimation sets
                // isStartFreeGame.
                while (!isStartFreeGame)
                {
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForSeconds(1.5f);
            }
            // Runs after the intro when a trigger and the final spin fall together and last was
            // not cleared.
            if (last)
            {
                last = false;
                
                yield return StartCoroutine(AnimateEndFreeGame());
            }          
        }      
    }
}
