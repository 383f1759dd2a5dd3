/*
 * Describes the result of one spin as Json.NET reads it: symbols, per-line scores, winning lines
 * and their lengths, scatter and wild data, a double card, flags for bonus games, demo bonus
 * progress, a free game count and a list of prebuilt bonus steps. AvailableBonusGame turns the
 * bonus flags into names, and ToString formats the main values for logs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response.Game
{
    public class SpinResponse : GameBaseResponse
    {
        /// <summary>
        /// One step of a prebuilt bonus sequence, read from each element of bonusData: its symbols,
        /// the winning symbol positions, the offset stored as NewPosition, and its scores.
        /// </summary>
        public class BonusStepData
        {
            [JsonProperty(PropertyName = "symbols")]
            public List<int> MidSymbols;

            [JsonProperty(PropertyName = "winSymbolsPositions")]
            public List<int> WinSymbols;

            [JsonProperty(PropertyName = "offset")]
            public int NewPosition;

            [JsonProperty(PropertyName = "scores")]
            public List<double> Score;

            public BonusStepData()
            {
            }
        }

        [JsonProperty(PropertyName = "wild_coefs")]
        public List<int> WildCoefs;

        [JsonProperty(PropertyName = "symbols")]
        public List<int> Symbols;

        [JsonProperty(PropertyName = "scores")]
        public List<double> Scores;

        [JsonProperty(PropertyName = "winLines")]
        public List<int> WinLines;

        /// <summary>
        /// The attribute must match the server key spelled winLinesLenght; otherwise this list
        /// stays null.
        /// </summary>
        [JsonProperty(PropertyName = "winLinesLenght")]
        public List<int> WinLinesLength;

        [JsonProperty(PropertyName = "scatter_win")]
        public double ScatterScore;

        [JsonProperty(PropertyName = "wild_bonus")]
        public int WildBonus;

        [JsonProperty(PropertyName = "wild_positions")]
        public List<int> WildPositions;

        [JsonProperty(PropertyName = "cardForDouble")]
        public int CardForDouble;

        /// <summary>
        /// The five bonus flags that follow are ints, and AvailableBonusGame counts a flag as set
        /// only when its value is 1.
        /// </summary>
        [JsonProperty(PropertyName = "supergame")]
        public int SuperGame;

        [JsonProperty(PropertyName = "selectbox")]
        public int SelectBox;

        [JsonProperty(PropertyName = "selectkey")]
        public int SelectKey;

        [JsonProperty(PropertyName = "superbarrel")]
        public int SuperBarrel;

        [JsonProperty(PropertyName = "superchest")]
        public int SuperChest;

        /// <summary>
        /// Nullable so that an absent key stays null instead of 0; ToString prints a null here as
        /// empty.
        /// </summary>
        [JsonProperty(PropertyName = "vega_mobi_fun_progress")]
        public double? DemoBonusProgress;

        [JsonProperty(PropertyName = "bonus_ready")]
        public int? IsBonusReceived;

        [JsonProperty(PropertyName = "freegame_count")]
        public int FreeGameCount;

        [JsonProperty(PropertyName = "bonusData")]
        public List<BonusStepData> PreDesignedBonusData;

        public SpinResponse()
        {
        }

        /// <summary>
        /// Builds a new list on every read, in the fixed order supergame, selectbox, selectkey,
        /// superbarrel, superchest. For example, SuperGame 1 and SuperChest 1 give ["supergame",
        /// "superchest"], while a flag of 2 adds nothing.
        /// </summary>
        public List<string> AvailableBonusGame
        {
            get
            {
                var availableBonusGames = new List<string>();

                if (SuperGame == 1)
                {
                    availableBonusGames.Add("supergame");
                }
                if (SelectBox == 1)
                {
                    availableBonusGames.Add("selectbox");
                }
                if (SelectKey == 1)
                {
                    availableBonusGames.Add("selectkey");
                }
                if (SuperBarrel == 1)
                {
                    availableBonusGames.Add("superbarrel");
                }
                if (SuperChest == 1)
                {
                    availableBonusGames.Add("superchest");
                }

                return availableBonusGames;
            }
        }

        /// <summary>
        /// Every value is followed by a newline; a missing Bonus shows as empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[SpinResponse] Symbols: {0}\n, Scores: {1}\n, WinLines {2}\n, WinLinesLength: {3}\n, ScatterWin: {4}\n, CardForDouble: {5}\n, SuperGame: {6}\n, DemoBonusProgress: {7}\n, IsBonusReceived: {8}\n, Balance: {9}\n, BaseBonus {10}\n", StringUtil.List2Str(Symbols, ","), StringUtil.List2Str(Scores, ","), StringUtil.List2Str(WinLines, ","), StringUtil.List2Str(WinLinesLength, ","), ScatterScore, CardForDouble, SuperGame, DemoBonusProgress, IsBonusReceived, Balance, Bonus);
        }
    }
}
