using System.Collections;
using System.Collections.Generic;
using DalveRa;
using Server.Response.Game;
using UnityEngine;

/// <summary>
/// The slot screen's controller, on the object tagged SlotMenuGameContainer, under which the
/// loaded slot (its SlotContainer with the reels and the decor) sits. The buttons set the bet per
/// line, the lines, the maximum bet and autoplay. A spin takes the bet through the server (or the
/// offline spins), lands the reels and presents the wins; every listener then plays its part of
/// the round, and the next spin, free spin or autoplay step waits until the round is done
/// (CurrentGame.IsDone). Free games won by a spin are played next, one free spin after another;
/// a round's win goes into the balance when the round, free games included, is over, or after the
/// slot's double game (EVENT_DOUBLE) when the player doubles it.
///
/// Events, in a round's order: EVENT_SPIN, EVENT_SPIN_START (free spins too), the reels'
/// EVENT_SET_ICON/EVENT_STOP_REEL, EVENT_SPIN_COMPLETE, EVENT_WIN_SYMBOLS and EVENT_WIN,
/// EVENT_SHOW_WIN_LINES_COMPLETED. A failed spin raises EVENT_RETURN_FREE_SPIN (its free spin is
/// given back); the end of a free game raises EVENT_CLOSE_FREE_SPIN. Changing the bet raises
/// EVENT_SELECTION_CHANGED (the bet per line), the lines EVENT_LINES_CHANGED (the change), the
/// maximum bet EVENT_MAX_BET, autoplay EVENT_AUTOPLAY; EVENT_DISABLE_AUTOPLAY stops autoplay.
/// </summary>
public class SlotController : MonoBehaviour
{
    private readonly SessionData session = SessionData.Instance;

    private SlotReelsManager reelsManager;
    private SlotLinesManager linesManager;
    private bool ready;
    private int betIndex;
    private bool busy;
    private bool autoplay;
    private bool inFreeGame;
    private bool freeSpinHeld;
    private int freeSpinsLeft;
    private bool inBonusGame;
    private RiskController risk;
    private bool riskOffered;
    private bool riskWaiting;

    /// <summary>
    /// The double the loaded slot plays: the kind of its risk component.
    /// </summary>
    public RiskType doubleType;

    /// <summary>
    /// The step of the double under way, from 1 (set by the double game).
    /// </summary>
    public int RiskStep { get; set; }

    /// <summary>
    /// The loaded slot's reels (null until the slot is there).
    /// </summary>
    public SlotReelsManager SlotReelsManager
    {
        get
        {
            if (reelsManager == null)
            {
                reelsManager = GetComponentInChildren<SlotReelsManager>();
            }
            return reelsManager;
        }
    }

    public SlotLinesManager SlotLinesManager
    {
        get
        {
            if (linesManager == null)
            {
                linesManager = GetComponent<SlotLinesManager>();
                if (linesManager == null)
                {
                    linesManager = gameObject.AddComponent<SlotLinesManager>();
                }
            }
            return linesManager;
        }
    }

    /// <summary>
    /// True when no win presentation is under way.
    /// </summary>
    public bool IsEndAnimationLines()
    {
        return !SlotLinesManager.IsPresenting;
    }

    private void Awake()
    {
        EventMessenger.AddListener(EventMessenger.EVENT_DISABLE_AUTOPLAY, StopAutoplay);
    }

    private void OnDestroy()
    {
        EventMessenger.RemoveListener(EventMessenger.EVENT_DISABLE_AUTOPLAY, StopAutoplay);
    }

    /// <summary>
    /// Once the slot is loaded, the round starts on this slot with every line and the default bet.
    /// </summary>
    private void Update()
    {
        if (ready || SlotReelsManager == null || SlotReelsManager.GetSlotInfo() == null)
        {
            return;
        }
        ready = true;
        List<double> bets = session.Bets;
        betIndex = 0;
        for (int i = 0; i < bets.Count; i++)
        {
            if (bets[i] <= session.DefaultBet)
            {
                betIndex = i;
            }
        }
        GameState.CurrentGame.Game = GamePrefs.GetString("selectedSlot").Replace("-fun", string.Empty);
        GameState.CurrentGame.Lines = MaxLines;
        GameState.CurrentGame.BonusKeywords = SlotReelsManager.GetSlotInfo().bonusGames;
        SetBet(betIndex);
        CommonHelper.SlotMenuInfoBar.ShowBalance(session.Balance);
        RiskController[] risks = GetComponentsInChildren<RiskController>(true);
        risk = risks.Length > 0 ? risks[0] : null;
        doubleType = risk is FiveCardsRiskController ? RiskType.FIVE_CARDS : RiskType.RED_BLACK;
        GameState.CurrentGame.FiveCardDouble = doubleType == RiskType.FIVE_CARDS;
        if (risk != null)
        {
            RiskContainer.SetActive(false);
        }
    }

    private int MaxLines
    {
        get { return SlotReelsManager.GetSlotInfo().linesIndex.Length; }
    }

    #region Buttons

    /// <summary>
    /// The next bet per line of the bet list, after the last the first.
    /// </summary>
    public void BetTouch()
    {
        if (!ready || busy)
        {
            return;
        }
        SetBet((betIndex + 1) % session.Bets.Count);
        EventMessenger.Broadcast<int>(EventMessenger.EVENT_SELECTION_CHANGED, (int)GameState.CurrentGame.Bet);
    }

    /// <summary>
    /// One line more, after all of them one line.
    /// </summary>
    public void LinesTouch()
    {
        if (!ready || busy)
        {
            return;
        }
        int before = GameState.CurrentGame.Lines;
        GameState.CurrentGame.Lines = before % MaxLines + 1;
        SetBet(betIndex);
        EventMessenger.Broadcast<int>(EventMessenger.EVENT_LINES_CHANGED, GameState.CurrentGame.Lines - before);
    }

    /// <summary>
    /// Every line at the highest bet the player may place (session.MaxBet when the server gave
    /// one), and spins.
    /// </summary>
    public void MaxBetTouch()
    {
        if (!ready || busy)
        {
            return;
        }
        List<double> bets = session.Bets;
        int highest = 0;
        for (int i = 0; i < bets.Count; i++)
        {
            if (session.MaxBet <= 0 || bets[i] <= session.MaxBet)
            {
                highest = i;
            }
        }
        GameState.CurrentGame.Lines = MaxLines;
        SetBet(highest);
        EventMessenger.Broadcast(EventMessenger.EVENT_MAX_BET);
        SpinTouch();
    }

    /// <summary>
    /// Turns autoplay on (spins follow one another until it is turned off or the balance no
    /// longer covers the bet) or off.
    /// </summary>
    public void AutoplayTouch()
    {
        if (autoplay)
        {
            EventMessenger.Broadcast(EventMessenger.EVENT_DISABLE_AUTOPLAY);
            return;
        }
        autoplay = true;
        EventMessenger.Broadcast(EventMessenger.EVENT_AUTOPLAY);
        SpinTouch();
    }

    /// <summary>
    /// A spin; with a free spin held back by a failed one, that free spin.
    /// </summary>
    public void SpinTouch()
    {
        if (riskOffered)
        {
            // Takes the win on offer (in the double too, between its steps).
            if (!riskWaiting)
            {
                RiskGameEnded();
            }
            return;
        }
        if (!ready || busy)
        {
            return;
        }
        if (freeSpinHeld)
        {
            freeSpinHeld = false;
            StartCoroutine(Round(true));
            return;
        }
        if (session.Balance < GameState.CurrentGame.TotalBet)
        {
            LogUtil.D(this, "The balance does not cover the bet");
            StopAutoplay();
            PopupManager.Open(session.IsRealMode ? Constants.BankruptPopup : Constants.BankruptPopupDemo);
            return;
        }
        StartCoroutine(Round(false));
    }

    #endregion

    #region After the cashier

    /// <summary>
    /// Back to idle after the cashier: autoplay off, and the balance that the cashier may have
    /// changed is shown and played from.
    /// </summary>
    public void ResetSlot()
    {
        StopAutoplay();
        session.ClearTempBalance();
        CommonHelper.SlotMenuInfoBar.ShowBalance(session.Balance);
    }

    /// <summary>
    /// Between rounds, the last round's result is dropped (its win is already in the balance);
    /// the slot, bet and lines stay.
    /// </summary>
    public void ResetGameState()
    {
        if (!busy)
        {
            GameState.CurrentGame.Clear();
            GameState.CurrentGame.IsDone = true;
        }
    }

    /// <summary>
    /// A free spin held back by a failed one is played now.
    /// </summary>
    public void UnHoldFreeSpin()
    {
        if (freeSpinHeld && !busy)
        {
            freeSpinHeld = false;
            StartCoroutine(Round(true));
        }
    }

    #endregion

    private void StopAutoplay()
    {
        autoplay = false;
    }

    private void SetBet(int index)
    {
        betIndex = index;
        CurrentGameState game = GameState.CurrentGame;
        game.Bet = session.Bets[index];
        game.TotalBet = game.Bet * game.Lines;
        CommonHelper.SlotMenuInfoBar.ShowBet(game.Bet, game.Lines, game.TotalBet);
    }

    /// <summary>
    /// One spin or free spin, from the request to the end of its presentation.
    /// </summary>
    private IEnumerator Round(bool free)
    {
        busy = true;
        CurrentGameState game = GameState.CurrentGame;
        if (free)
        {
            freeSpinsLeft--;
            game.ClearLocal();
            game.LinesScore = new Dictionary<int, double>();
        }
        else
        {
            game.Clear();
        }
        EventMessenger.Broadcast(EventMessenger.EVENT_SPIN);
        EventMessenger.Broadcast(EventMessenger.EVENT_SPIN_START);
        SlotReelsManager.StartSpin();

        bool answered = false;
        bool failed = !session.IsOfflineMode && !PhoneUtils.IsNetworkAvailable();
        int freeGamesWon = 0;
        if (free)
        {
            ServerHelper.FreeSpin((FreeSpinResponse response) =>
            {
                freeGamesWon = response.FreeGameCount;
                answered = true;
            }, () => failed = true);
        }
        else
        {
            ServerHelper.Spin((SpinResponse response) =>
            {
                freeGamesWon = response.FreeGameCount;
                answered = true;
            }, error => failed = true);
        }
        CommonHelper.SlotMenuInfoBar.ShowBalance(session.Balance);
        while (!answered && !failed && !game.IsError)
        {
            yield return null;
        }

        if (!answered)
        {
            SpinFailed(free);
            yield break;
        }

        freeSpinsLeft += freeGamesWon;
        inFreeGame = inFreeGame || freeSpinsLeft > 0;
        CommonHelper.SlotMenuInfoBar.ShowBalance(session.Balance);
        SlotReelsManager.Land();
        while (SlotReelsManager.IsSpinning)
        {
            yield return null;
        }
        EventMessenger.Broadcast(EventMessenger.EVENT_SPIN_COMPLETE);
        SlotLinesManager.ShowWins(SlotReelsManager.GetSlotInfo(), SlotReelsManager.GetReelsSize());
        while (SlotLinesManager.IsPresenting)
        {
            yield return null;
        }
        EventMessenger.Broadcast(EventMessenger.EVENT_SHOW_WIN_LINES_COMPLETED);
        if (session.ReceivedBonus != null)
        {
            PopupManager.Open(Constants.GetBonusPopup);
        }
        while (!game.IsDone)
        {
            yield return null;
        }

        busy = false;
        RoundEnded();
    }

    /// <summary>
    /// After a round: the next free spin, or the end of the free game, or the next autoplay spin;
    /// the win goes into the balance when no free spin is left (in a slot with a double, unless
    /// autoplay is on, once the player has taken it or doubled it).
    /// </summary>
    private void RoundEnded()
    {
        if (GameState.CurrentGame.CurrentSuperGames.Count > 0 && BonusGameContainer != null)
        {
            EnterBonusGame();
            return;
        }
        if (freeSpinsLeft > 0)
        {
            StartCoroutine(Round(true));
            return;
        }
        if (risk != null && !autoplay && GameState.CurrentGame.TotalWinScore > 0)
        {
            // The win waits for the double (DoubleTouch) or to be taken (SpinTouch).
            riskOffered = true;
        }
        else
        {
            TakeWin();
        }
        if (inFreeGame)
        {
            inFreeGame = false;
            EventMessenger.Broadcast(EventMessenger.EVENT_CLOSE_FREE_SPIN);
        }
        if (autoplay)
        {
            SpinTouch();
        }
    }

    #region Double

    private GameObject RiskContainer
    {
        get { return risk.doubleGameContainer != null ? risk.doubleGameContainer : risk.gameObject; }
    }

    /// <summary>
    /// Doubles the win on offer: the slot's double game takes the reels' place (EVENT_DOUBLE) and
    /// starts.
    /// </summary>
    public void DoubleTouch()
    {
        if (riskOffered && !RiskContainer.activeSelf)
        {
            StartCoroutine(EnterRisk());
        }
    }

    private IEnumerator EnterRisk()
    {
        EventMessenger.Broadcast(EventMessenger.EVENT_DOUBLE);
        if (risk.mainGameContainer != null)
        {
            risk.mainGameContainer.SetActive(false);
        }
        RiskContainer.SetActive(true);
        // The cards take their state in Start, in the frame after they are shown.
        yield return null;
        if (riskOffered)
        {
            risk.InitScene();
        }
    }

    /// <summary>
    /// While a step of the double plays, the win cannot be taken.
    /// </summary>
    public void RiskWait(bool wait)
    {
        riskWaiting = wait;
    }

    /// <summary>
    /// The end of the double (lost, the last step played, a failed request, or the win taken):
    /// back to the reels, and the win as it stands goes into the balance.
    /// </summary>
    public void RiskGameEnded()
    {
        if (!riskOffered)
        {
            return;
        }
        riskOffered = false;
        riskWaiting = false;
        RiskStep = 0;
        RiskContainer.SetActive(false);
        if (risk.mainGameContainer != null)
        {
            risk.mainGameContainer.SetActive(true);
        }
        TakeWin();
        if (autoplay)
        {
            SpinTouch();
        }
    }

    #endregion

    #region Bonus game

    /// <summary>
    /// The loaded slot's bonus games (tag BonusGameContainer, hidden between bonus games), or null.
    /// </summary>
    private GameObject BonusGameContainer
    {
        get
        {
            foreach (Transform child in GetComponentsInChildren<Transform>(true))
            {
                if (child.gameObject.tag == "BonusGameContainer")
                {
                    return child.gameObject;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A spin brought a super game (CurrentGame.CurrentSuperGames): EVENT_BONUS, then the slot's
    /// bonus games are shown and play it; the round waits for BonusGameEnded.
    /// </summary>
    private void EnterBonusGame()
    {
        busy = true;
        inBonusGame = true;
        EventMessenger.Broadcast(EventMessenger.EVENT_BONUS);
        BonusGameContainer.SetActive(true);
    }

    /// <summary>
    /// The end of the bonus game (played out, or a failed request): the bonus games are hidden, the
    /// info bar shows the round's win with the bonus wins (CurrentGame.TotalWinScore) and the round
    /// goes on as after its spin.
    /// </summary>
    public void BonusGameEnded()
    {
        if (!inBonusGame)
        {
            return;
        }
        inBonusGame = false;
        busy = false;
        GameState.CurrentGame.CurrentSuperGames.Clear();
        BonusGameContainer.SetActive(false);
        CommonHelper.SlotMenuInfoBar.Win = GameState.CurrentGame.TotalWinScore;
        RoundEnded();
    }

    #endregion

    /// <summary>
    /// The balance with the round's win (what the last reply gave).
    /// </summary>
    private void TakeWin()
    {
        session.Balance = session.TempUserBalance;
        CommonHelper.SlotMenuInfoBar.ShowBalance(session.Balance);
    }

    /// <summary>
    /// No answer: the reels stop on what they showed, a free spin is given back and held until
    /// the next spin press, and autoplay stops.
    /// </summary>
    private void SpinFailed(bool free)
    {
        SlotReelsManager.Halt();
        if (free)
        {
            freeSpinsLeft++;
            freeSpinHeld = true;
        }
        EventMessenger.Broadcast(EventMessenger.EVENT_RETURN_FREE_SPIN);
        StopAutoplay();
        PhoneUtils.ShowToast(Constants.ServerError, true);
        busy = false;
    }
}
