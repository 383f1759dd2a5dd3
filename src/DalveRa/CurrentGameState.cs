using System.Collections.Generic;

namespace DalveRa
{
    /// <summary>
    /// The current round of a slot: its settings (slot, bet, lines, the bonus keywords of the slot,
    /// whether the double is the five-card one), the result of the last spin and the state of the
    /// double that follows it.
    /// </summary>
    public class CurrentGameState
    {
        /// <summary>
        /// One step of a bonus game decided with the spin (SpinResponse.BonusStepData): the middle
        /// symbols, the new position on the board and the step's total score.
        /// </summary>
        public class PreDisignedState
        {
            public List<int> MidSymbols;
            public int NewPosition;
            public double Score;
        }

        // Round settings: Clear keeps them.
        public string Game;
        public double Bet;
        public int Lines;
        public double TotalBet;
        public BonusGameData[] BonusKeywords;
        public bool FiveCardDouble;

        // Result of the last spin.
        public List<int> ReelSymbols = new List<int>();
        public List<int> WinLines = new List<int>();
        public List<int> WinLinesLength = new List<int>();
        public Dictionary<int, double> LinesScore = new Dictionary<int, double>();
        public double TotalWinScore;
        public List<BonusGameData> CurrentSuperGames = new List<BonusGameData>();
        public List<PreDisignedState> PreDesignedBonusData = new List<PreDisignedState>();

        // Double game.
        public int DealerDoubleCard;
        public int[] DoubleCards;
        public int DoubleSelectedCardIndex;
        public bool IsDoubleWin;
        public bool IsDoubleForward;

        // State of the last request.
        public bool IsDone;
        public bool IsError;
        public string LastResponse;

        /// <summary>
        /// Ends the round: the spin result, the win, the bonus games and the double are reset, the
        /// round settings stay.
        /// </summary>
        public void Clear()
        {
            ReelSymbols = new List<int>();
            WinLines = new List<int>();
            WinLinesLength = new List<int>();
            LinesScore = new Dictionary<int, double>();
            TotalWinScore = 0;
            CurrentSuperGames = new List<BonusGameData>();
            PreDesignedBonusData = new List<PreDisignedState>();
            DealerDoubleCard = 0;
            DoubleCards = null;
            DoubleSelectedCardIndex = 0;
            ClearLocal();
        }

        /// <summary>
        /// Resets what a request reports (done, error, the double's outcome, the raw reply) before
        /// the next request; the round's win and cards stay.
        /// </summary>
        public void ClearLocal()
        {
            IsDone = false;
            IsError = false;
            IsDoubleWin = false;
            IsDoubleForward = false;
            LastResponse = null;
        }
    }
}
