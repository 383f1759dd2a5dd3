using System.Collections.Generic;

namespace DalveRa
{
    /// <summary>
    /// State of the free games and of the fruit bonus board: free spins left, their lines and
    /// scores, wilds and scatter, and the board's lives, position, middle symbols and score.
    /// BonusGameState extends it for the bonus games.
    /// </summary>
    public class FreeGameState
    {
        public double Balance;
        public bool IsDone;
        public int Lives;
        public double Score;
        public int NewPosition;
        public List<int> MidSymbols = new List<int>();

        public int FreeGamesCount;
        public List<int> FreeLines = new List<int>();
        public List<double> FgScores = new List<double>();
        public double ScatterScore;
        public int WildBonus;
        public List<int> WildCoefs = new List<int>();
        public List<int> WildPositions = new List<int>();

        /// <summary>
        /// Resets the board: balance, done, lives, score, position and middle symbols. The free
        /// games' data (count, lines, scores, scatter, wilds) stay: a spin that brings a super game
        /// sets them first and clears the board after.
        /// </summary>
        public virtual void Clear()
        {
            Balance = 0;
            IsDone = false;
            Lives = 0;
            Score = 0;
            NewPosition = 0;
            MidSymbols = new List<int>();
        }

        /// <summary>
        /// Back to the start state: the board and the free games' data.
        /// </summary>
        public virtual void Reset()
        {
            Clear();
            FreeGamesCount = 0;
            FreeLines = new List<int>();
            FgScores = new List<double>();
            ScatterScore = 0;
            WildBonus = 0;
            WildCoefs = new List<int>();
            WildPositions = new List<int>();
        }
    }
}
