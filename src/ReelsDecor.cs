/*
 * Drives the win presentation and free-spin flow of a five-reel slot, reacting to messages from
 * the slot base class. After the reels stop, it plays an optional pre-result animation with line
 * animations paused, then takes a snapshot of the reel symbols. Win messages then frame each
 * winning line or scatter on per-cell overlays, update the top win table and info box, and play a
 * numbered win sound. Once every stored win has been announced, Update cycles through them every
 * LINE_TIMER seconds. When the win display completes, scatters are counted to award free spins,
 * and PostSpin runs the free-spin intro or end-of-series billboard before marking the game done.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using DalveRa;
using System.Collections.Generic;

public class ReelsDecor : BaseSlotBehaviour
{
  /// <summary>
  /// Indexed in parallel with lines; ShowGameLines activates entries below the game's line count
  /// whether or not the line sprites themselves are shown.
  /// </summary>
  [SerializeField] private GameObject[] linesPl;
  /// <summary>
  /// One overlay per reel cell, indexed by the same positions as symbols and as the positions
  /// stored in WMWinInfo.symbols.
  /// </summary>
  [SerializeField] private WinningIcon[] overlay;
  [SerializeField] private SpriteRenderer[] lines;
  /// <summary>
  /// Indexed by line number minus one; ShowScatter always uses index 1.
  /// </summary>
  [SerializeField] private Sprite[] frames;

  [SerializeField] private LineScore lineScoreObject;
  SpriteRenderer currentLine;

	/// <summary>
	/// Caps how many positions of a line get a frame in ShowLine.
	/// </summary>
	private const int REELS_NUM = 5;
  private const float LINE_TIMER = 1.2f;

  [SerializeField]
  private bool animateWinImmediatly = false;

  /// <summary>
  /// Symbol id treated as scatter, both for scatter highlighting and for counting free-spin awards.
  /// </summary>
  [SerializeField] private int scatter = 0;
  private double scatterScore = 0.0;

  /// <summary>
  /// Counts wins applied since the last Reset; Update starts cycling only once it reaches the
  /// number of stored wins.
  /// </summary>
  private int currentInfoIndex;
  private float time;
	
	[SerializeField] private CustomSlotAnimation preSpinResultAnimation;
  [SerializeField] private GameObject transparentBack;
  /// <summary>
  /// Free spins still to play, decremented at each spin start; oldFreeSpin keeps the value from
  /// before that decrement so a disconnect can restore it.
  /// </summary>
  private int freeSpin = 0;
  private int oldFreeSpin = 0;
	//кол-во бесплатных спинов, которое сейчас играем.
  private int freeSpinFullCount = 0;
  /// <summary>
  /// first marks a spin that opened a new free-spin series; last is set when the final free spin
  /// starts and makes PostSpin run the end-of-series display.
  /// </summary>
  private bool first = false;
  private bool last = false;
  /// <summary>
  /// Sum of amounts reported through WinMessage; kept across a free-spin series and zeroed after a
  /// normal spin or at the end of the series.
  /// </summary>
  private double totalScore = 0;

  [SerializeField] private UILabel startSpinCountLabel;
  [SerializeField] private string goodLuckText;
	[SerializeField] private string creditsWonText;
	[SerializeField] private string placeYourBetText;
  [SerializeField] private string freespinOfText;
  [SerializeField] private WordEnding creditsWord;
  [SerializeField] private WordEnding creditsWordTop;

  //-------
  [SerializeField] private GameObject topObject;
  [SerializeField] private UILabel topTableLabel;
  [SerializeField] private UILabel topTableCreditLabel;
  //-------
  [SerializeField] private GameObject centerInfoObject;
  [SerializeField] private GameObject centerInfoTextObject;
  [SerializeField] private GameObject centerWinTextObject;
  [SerializeField] private UILabel centerCresditsWordLabel;
  [SerializeField] private UILabel bigWin;
  [SerializeField] private UILabel bigWinSpinCount;
  [SerializeField] private UILabel infobox;
  //--------

	private List<int> symbols = new List<int>(15);

  private List<WMWinInfo> winLines = new List<WMWinInfo>();

  private void ShowLine(WMWinInfo info)
  {
    Sprite frame = frames[info.line - 1];
    int[] lineSymbols = info.symbols;
    currentLine = lines[info.line - 1];
    currentLine.enabled = true;

    double amount = info.amount;
    ShowLineObject(lineSymbols[0], frame, amount);

    int len = Mathf.Abs(info.winLinesCount);
    for (int i = 0; i < len && i < REELS_NUM; i++)
    {        
      overlay[lineSymbols[i]].ShowFrame(frame);
    }
  }
  /// <summary>
  /// Frames every cell whose symbol equals scatter and attaches the scatter score label to the
  /// lowest such cell index.
  /// </summary>
  private void ShowScatter()
  {
    Sprite frame = frames[1];
    int icon = -1;
    for (int i = 0; i < symbols.Count; i++)
      if (symbols[i] == scatter)
      {
        overlay[i].ShowFrame(frame);
        if (icon < 0)
        {
          icon = i;
        }
      }
    ShowLineObject(icon, frame, scatterScore);
  }
  /// <summary>
  /// Moves the shared score label onto the given overlay cell; it is reactivated here because a
  /// full HideAllFrames deactivates it.
  /// </summary>
  private void ShowLineObject(int icon, Sprite frame, double amount)
  {
    if (lineScoreObject != null)
    {
      if (!lineScoreObject.gameObject.activeSelf)
      {
        lineScoreObject.gameObject.SetActive(true);
      }
      string amountString = StringUtil.FormatMoney(amount, false);
      Transform parent = overlay[icon].transform;
      lineScoreObject.Set(frame, amountString, parent);
    }
  }

  /// <summary>
  /// Plays a clip on every position of the line, with no REELS_NUM cap. A zero count with a
  /// positive scatter score is a scatter win, so every scatter cell animates instead.
  /// </summary>
  private void PlayWinAnimation(WMWinInfo info)
  {
    int len = Mathf.Abs(info.winLinesCount);
    for (int i = 0; i < len; i++)
    {
      int index = info.symbols[i];
      int sym = symbols[index];
      PlayClip(index, sym);

    }

    if (len == 0 && scatterScore > 0)
    {
      for (int i = 0; i < symbols.Count; i++)
        if (symbols[i] == scatter)
        {
          PlayClip(i, scatter);
        }
    }
  }
  /// <summary>
  /// Virtual so derived slots can change how a single cell plays its win clip.
  /// </summary>
  protected virtual void PlayClip(int index, int sym)
  {
    overlay[index].PlayWinClip(sym);
  }

  /// <summary>
  /// Without full, only frames and line sprites are cleared, so running win clips keep playing
  /// between cycled wins; full also hides every overlay and the score label.
  /// </summary>
  private void HideAllFrames(bool full = false)
  {
        
    if (currentLine != null)
    {
      currentLine.enabled = false;
      currentLine = null;
    }

    if (full && (lineScoreObject != null))
    {
      lineScoreObject.gameObject.SetActive(false);
    }

    foreach (var line in lines)
      line.enabled = false;

    foreach (var o in overlay)
    {
      if (full)
      {
        o.Hide();
      }
      else
      {
        o.HideFrame();
      }
    }
  }
  /// <summary>
  /// A line sprite is enabled only when showLines is set and its index is below the game's line
  /// count; with 10 lines, indices 0 to 9 qualify.
  /// </summary>
  private void ShowGameLines(bool showLines)
  {
    int len = GameState.CurrentGame.Lines;
    for (int i = 0; i < lines.Length; i++)
    {
      lines[i].enabled = showLines && i < len;
      linesPl[i].SetActive(i < len);
    }
  }

  /// <summary>
  /// Zeroing currentInfoIndex stops Update's cycling until a new round of WinMessage calls catches
  /// up with winLines.
  /// </summary>
  private void Reset()
  {
    time = 0;
    currentInfoIndex = 0;
    HideAllFrames(true);
    if (transparentBack != null)
    {
      transparentBack.SetActive(false);
    }
  }

  private void OnEnable()
  {
    Reset();
    infobox.text = Localization.Get(goodLuckText);
    // The line display is updated after two end-of-frame waits and reads the line count from
    // GameState.CurrentGame at that moment.
    DoWithDelay(new WaitForEndOfFrame(), () =>
    {
      DoWithDelay(new WaitForEndOfFrame(), () => { ShowGameLines(false); });
    });

    StopRiskWait();
  }

  #region base Behaviour override

  public override void StopReelMessage(int key)
  {
    if (key != (int)ChannelKey.Game)
      return;

    StartCoroutine(StopReelHandler());
  }

  /// <summary>
  /// symbols is refilled only after the pre-result animation finishes, so anything reading it
  /// earlier still sees the previous spin.
  /// </summary>
  private IEnumerator StopReelHandler()
  {
    yield return StartCoroutine(PlayPreSpinAnimation());
    symbols.Clear();
    symbols.AddRange(GameState.CurrentGame.ReelSymbols);
  }
	
	/// <summary>
	/// Line animations stay paused while the animation plays; with none assigned, pause and resume
	/// happen in the same frame.
	/// </summary>
	private IEnumerator PlayPreSpinAnimation()
  {
    CommonHelper.SlotController.SlotLinesManager.SetAnimationPause(true);
    if (preSpinResultAnimation != null)
    {
      yield return StartCoroutine(preSpinResultAnimation.Play());
    }
    CommonHelper.SlotController.SlotLinesManager.SetAnimationPause(false);
  }
	
  /// <summary>
  /// An empty list leaves the previous winLines and scatterScore in place. The list is copied into
  /// a new List, and with animateWinImmediatly all clips start here and WinMessage skips them.
  /// </summary>
  public override void WinSymbolsMessage(List<WMWinInfo> winInfo)
  {
    if (winInfo.Any())
    {
      scatterScore = GameState.FreeGame.ScatterScore;

      winLines = new List<WMWinInfo>(winInfo);

      if (animateWinImmediatly)
      {
        foreach (var info in winLines)
        {
          PlayWinAnimation(info);
        }
      }
    }
  }
  /// <summary>
  /// Restarts the cycle timer and advances the index; line numbers above zero select a payline, and
  /// anything else is shown as a scatter win.
  /// </summary>
  private void ApplyWinInfo(WMWinInfo info)
  {
    time = 0;
    currentInfoIndex++;
    HideAllFrames();
    if (info.line > 0)
    {
      ShowLine(info);
    }
    else
    {
      ShowScatter();
    }
  }
  public override void WinMessage(WMWinInfo info)
  {
    if (info.amount > 0)
    {
      totalScore += info.amount;
      OverrideInfoBar(totalScore);
      infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(info.amount, false));
    }
    if (!animateWinImmediatly)
    {
      PlayWinAnimation(info);
    }
    ApplyWinInfo(info);
    if (transparentBack != null)
    {
      transparentBack.SetActive(true);
    }

    // For a scatter win the sound index is the scatter count, so three scatters play "win:3";
    // otherwise it is the absolute line length.
    if (info.winLinesCount == 0)
    {
      PlayWinSound(symbols.Count(x => x == scatter));
    }
    else
    {
      PlayWinSound(Mathf.Abs(info.winLinesCount));
    }
  }

  /// <summary>
  /// With three wins, the third WinMessage leaves currentInfoIndex at 3; 1.2 s later winLines[3 %
  /// 3] is shown and the index becomes 4, so the display wraps through indices 0, 1 and 2.
  /// </summary>
  void Update()
  {
    int len = winLines.Count;
    if (len > 0 && currentInfoIndex >= len)
    {
      time += Time.deltaTime;
      if (time >= LINE_TIMER)
      {
        ApplyWinInfo(winLines[currentInfoIndex % len]);
      }
    }

  }

  /// <summary>
  /// With freeSpinFullCount 15 and freeSpin going from 15 to 14, the text is formatted with 1 and
  /// 15; reaching zero sets last for the final spin.
  /// </summary>
  public override void SpinStartMessage()
  {
    oldFreeSpin = freeSpin;
    Reset();
    if (freeSpin > 0)
    {
      freeSpin--;
      if (freeSpin == 0)
      {
        last = true;
      }
      infobox.text = string.Format(Localization.Get(freespinOfText), freeSpinFullCount - freeSpin, freeSpinFullCount);
    }
    else
    {
      infobox.text = Localization.Get(goodLuckText);
    }
  }

  /// <summary>
  /// CalcFreeSpinCount must run first because PostSpin branches on freeSpin and last.
  /// </summary>
  public override void ShowWinLinesCompletedMessage()
  {
    CalcFreeSpinCount();
    StartCoroutine(PostSpin());
  }

  public override void ReturnFreeSpinValueBeforeDisconnect()
  {
    freeSpin = oldFreeSpin;
  }

  /// <summary>
  /// During free spins the free-spin counter text set in SpinStartMessage is kept.
  /// </summary>
  public override void SpinMessage()
  {
    Reset();
    if (!IsFreeSpin)
    {
      infobox.text = Localization.Get(goodLuckText);
    }
    StopRiskWait();
    OverrideInfoBar(totalScore);
  }

  public override void MaxBetMessage()
  {
    DoWithDelay(new WaitForEndOfFrame(), () =>
    {
      ShowGameLines(false);
    });
  }
  public override void LinesMessage(int delta)
  {
    DoWithDelay(new WaitForEndOfFrame(), () =>
    {
      ShowGameLines(true);
    });
  }

  /// <summary>
  /// StopAllCoroutines also cancels a pending PostSpin or DoWithDelay, so IsDone is set true here
  /// directly.
  /// </summary>
  public override void CloseFreeSpinMessage()
  {
    Reset();
    StopAllCoroutines();
    CancelInvoke();
    infobox.text = Localization.Get(goodLuckText);
    freeSpin = 0;
    first = false;
    last = false;
    CommonHelper.SlotMenuInfoBar.Win = 0;
    CloseBillboards();
    freeSpinFullCount = 0;
    totalScore = 0;
    StopSound();
    GameState.CurrentGame.IsDone = true;
  }

  #endregion

  /// <summary>
  /// Runs action once the yield instruction completes; StopAllCoroutines drops it if it has not run
  /// yet.
  /// </summary>
  public void DoWithDelay(YieldInstruction delay, Action action)
  {
    StartCoroutine(Do(delay, action));
  }

  IEnumerator Do(YieldInstruction delay, Action action)
  {
    yield return delay;
    action();
  }

  /// <summary>
  /// Stays true during the final free spin, after freeSpin has already dropped to zero.
  /// </summary>
  bool IsFreeSpin { get { return freeSpin > 0 || last; } }
  bool isWinSpin { get { return GameState.CurrentGame.WinLines.Count > 0 || GameState.FreeGame.ScatterScore > 0; } }

    /// <summary>
	/// Рассчет фриспинов от выпавших скаттеров
    /// </summary>
	private void CalcFreeSpinCount()
	{
        // Counts scatters in GameState's reel symbols rather than the snapshot. first is true only
        // when no free spins remained and new ones were awarded.
        int count = GameState.CurrentGame.ReelSymbols.Count(i => i == scatter);

        int newFreeSpins = GetFreeGameBySlotName(count);

        first = (freeSpin == 0 && newFreeSpins > 0);

        freeSpin += newFreeSpins;

        //кол-во спинов полное. используется только для инфо, кол-во спинов всего, время бонуса
        freeSpinFullCount += newFreeSpins;

        // If the final free spin retriggers, both flags are set; clearing them together skips both
        // the end billboard and the intro, and the series continues.
        if (last && first)
        {
            last = first = false;
        }
    }

    /// <summary>
    /// "moneygame" awards 15 for three or more scatters; "queenof" awards 8, 15 or 20 for exactly
    /// 3, 4 or 5; any other game or count gives 0.
    /// </summary>
    private int GetFreeGameBySlotName(int count)
    {
			int newFreeSpins = 0;

			switch(GameState.CurrentGame.Game)
			{
				case "moneygame":
					if (count >= 3)
					{
						newFreeSpins = 15;
					}
				break;

				case "queenof":
					switch (count)
					{
						case 3:
							newFreeSpins = 8;
							break;
						case 4:
							newFreeSpins = 15;
							break;
						case 5:
							newFreeSpins = 20;
							break;
					}
				break;
			}

		return newFreeSpins;
	}

  /// <summary>
  /// IsDone is false for the whole routine, including any free-spin intro or end animation.
  /// </summary>
  IEnumerator PostSpin()
  {
    GameState.CurrentGame.IsDone = false;
    if (isWinSpin)
    {
      yield return new WaitForSeconds(1f);
    }

    if (GameState.CurrentGame.TotalWinScore > 0)
    {
      infobox.text = string.Format(Localization.Get(creditsWonText), StringUtil.FormatMoney(GameState.CurrentGame.TotalWinScore, false));
      OverrideInfoBar(GameState.CurrentGame.TotalWinScore);
    }

    // On the final spin, last routes into FreeSpin so the end-of-series display runs.
    if (freeSpin > 0 || last)
    {
      Reset();
      CommonHelper.SlotController.SlotLinesManager.ResetState();
      yield return new WaitForEndOfFrame();
      OverrideInfoBar(GameState.CurrentGame.TotalWinScore);
      yield return StartCoroutine(FreeSpin());
    }
    else
    {
      totalScore = 0;
      if (!isWinSpin)
      {
        infobox.text = Localization.Get(placeYourBetText);
      }
    }
    GameState.CurrentGame.IsDone = true;
  }

  /// <summary>
  /// The intro plays only for a new series that is not also ending. The end branch clears last
  /// before animating and zeroes the series totals afterwards.
  /// </summary>
  IEnumerator FreeSpin()
  {
    if (first && !last)
    {
			PlayStartFreespinSound();
      yield return StartCoroutine(FirstFreeSpinAnimation());
    }
    else if (last)
    {
      last = false;
			PlayEndFreespinSound();
      Reset();
      yield return StartCoroutine(AnimateEndFreeGame());
      freeSpinFullCount = 0;
      totalScore = 0;
    }
    yield return new WaitForSeconds(1f);
  }

  /// <summary>
  /// A creditsWordTop, when assigned, takes precedence for the top label; the amount is also pushed
  /// to the menu info bar.
  /// </summary>
  void OverrideInfoBar(double scores)
  {
    topTableLabel.text = StringUtil.FormatMoney(scores, false);
    string word = creditsWord.GetAgreedWord(scores);
    if (creditsWordTop != null)
    {
      word = creditsWordTop.GetAgreedWord(scores);
    }
    topTableCreditLabel.text = word;
    CommonHelper.SlotMenuInfoBar.Win = scores;
  }

  /// <summary>
  /// Shows the centre info panel for 2.5 s, then the top table, then waits 2 s more.
  /// </summary>
  private IEnumerator FirstFreeSpinAnimation()
  {
    if (startSpinCountLabel != null)
      startSpinCountLabel.text = freeSpin.ToString();
    centerInfoTextObject.SetActive(true);
    centerWinTextObject.SetActive(false);
    centerInfoObject.SetActive(true);
    yield return new WaitForSeconds(2.5f);
    centerInfoObject.SetActive(false);
    topObject.SetActive(true);
    yield return new WaitForSeconds(2f);
  }

  /// <summary>
  /// Shows the series total and spin count in the centre panel for 3 s, then hides the panel and
  /// the top table and clears the labels.
  /// </summary>
  IEnumerator AnimateEndFreeGame()
  {
    bigWin.text = StringUtil.FormatMoney(GameState.CurrentGame.TotalWinScore, false);
    if (centerCresditsWordLabel != null)
      centerCresditsWordLabel.text = creditsWord.GetAgreedWord(GameState.CurrentGame.TotalWinScore);
    if (bigWinSpinCount != null)
      bigWinSpinCount.text = freeSpinFullCount.ToString();

    centerInfoTextObject.SetActive(false);
    centerInfoObject.SetActive(true);
    centerWinTextObject.SetActive(true);
    yield return new WaitForSeconds(3f);
    topObject.SetActive(false);
    centerInfoObject.SetActive(false);
    bigWin.text = string.Empty;
    if (bigWinSpinCount != null)
      bigWinSpinCount.text = string.Empty;
  }

  /// <summary>
  /// Hides every billboard and clears its labels without waiting.
  /// </summary>
  private void CloseBillboards()
  {
    topObject.SetActive(false);
    topTableLabel.text = string.Empty;
    topTableCreditLabel.text = string.Empty;
    if (centerCresditsWordLabel != null)
      centerCresditsWordLabel.text = string.Empty;
    centerInfoObject.SetActive(false);
    centerInfoTextObject.SetActive(false);
    centerWinTextObject.SetActive(false);
    bigWin.text = string.Empty;
    if (bigWinSpinCount != null)
      bigWinSpinCount.text = string.Empty;
  }

  private void StopRiskWait()
  {
    SoundManager.Instance.Stop("risk:wait");
  }
  private void PlayStartFreespinSound()
  {
    SoundManager.Instance.Play("freespin:start");
  }
  private void PlayEndFreespinSound()
  {
    SoundManager.Instance.Play("freespin:end");
  }
  private void StopSound()
  {
    SoundManager.Instance.Stop("freespin:start");
    SoundManager.Instance.Stop("freespin:end");
  }
  /// <summary>
  /// The sound name is "win:" followed by the number, e.g. "win:5".
  /// </summary>
  private void PlayWinSound(int soundNumber)
  {
    SoundManager.Instance.Play("win:" + soundNumber);
  }
}
