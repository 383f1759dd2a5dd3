// Stand-in for the game's server (not the real server): the slots' spin and free spin actions of
// /game.json, with reels from a seeded random source, a plain pay table and free games. Three or
// more of a slot's scatter anywhere on the reels pay ScatterPay times the total bet (scatter_win).
// In a book slot's free spins the symbol chosen when the free game started (wild_bonus) expands on
// every reel where it lands and, on as many reels as the pay table pays, pays on every line played
// (free_lines, free_scores). In Sharky a ship and an island together pay 5 total bets in
// scatter_win; in its free games each ship that lands becomes a boat that moves a reel to the right
// on each free spin (gone past the last reel) and sinks under a shark, and each boat takes every
// chest under it or on the cells around it for a total bet each (freegame_scores).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>
    /// When a slot gives free games: the symbols counted as scatters anywhere on the reels, and the
    /// free games for a count (the entry of the highest count not above it; none below the lowest).
    /// </summary>
    public class FreeGameRule
    {
        public int[] Scatters;
        public Dictionary<int, int> Games = new Dictionary<int, int>();
        // A book slot: its bonus symbol (wild_bonus) expands in the free spins.
        public bool Expands;
        // Sharky: its ships sail as boats in the free games and take the chests around them.
        public bool Boats;

        public int GamesFor(int count)
        {
            int games = 0;
            int best = int.MinValue;
            foreach (KeyValuePair<int, int> entry in Games)
            {
                if (entry.Key <= count && entry.Key > best)
                {
                    best = entry.Key;
                    games = entry.Value;
                }
            }
            return games;
        }
    }

    public partial class StandInServer
    {
        /// <summary>
        /// Ten lines over the 5x3 reels, each its five cells left to right (cell = reel * 3 + row):
        /// the middle, top and bottom rows, the two V's and five zigzags.
        /// </summary>
        public static readonly int[][] StandardLines =
        {
            new[] { 1, 4, 7, 10, 13 },
            new[] { 0, 3, 6, 9, 12 },
            new[] { 2, 5, 8, 11, 14 },
            new[] { 0, 4, 8, 10, 12 },
            new[] { 2, 4, 6, 10, 14 },
            new[] { 0, 3, 7, 11, 14 },
            new[] { 2, 5, 7, 9, 12 },
            new[] { 1, 5, 8, 11, 13 },
            new[] { 1, 3, 6, 9, 13 },
            new[] { 1, 3, 7, 11, 13 }
        };

        /// <summary>
        /// The pay lines; line n is Lines[n - 1]. A slot on the client has the same lines (its
        /// CurrentSlotInfo.linesIndex), so a test that changes them builds the slot's masks from them.
        /// </summary>
        public List<int[]> Lines { get; } = new List<int[]>(StandardLines);

        /// <summary>
        /// What a line pays, in bets per line, by how many equal symbols start it from the left.
        /// </summary>
        public Dictionary<int, int> PayTable { get; } = new Dictionary<int, int>
        {
            { 3, 5 },
            { 4, 20 },
            { 5, 100 }
        };

        /// <summary>
        /// Random reels show the symbols 1 to SymbolCount.
        /// </summary>
        public int SymbolCount { get; set; } = 9;

        /// <summary>
        /// The free games of each slot (by slot id, as the state action opened it).
        /// </summary>
        public Dictionary<string, FreeGameRule> FreeGames { get; } = new Dictionary<string, FreeGameRule>
        {
            { "moneygame", Rule(new[] { 10 }, 3, 15) },
            { "queenof", Rule(new[] { 10 }, 3, 8, 4, 15, 5, 20) },
            { "bananas", Rule(new[] { 13 }, 3, 45) },
            { "bookofra", new FreeGameRule { Scatters = new[] { 10 }, Games = { { 3, 10 } }, Expands = true } },
            { "cleopatra", Rule(new[] { 13 }, 3, 10) },
            { "oliversbar", Rule(new[] { 15 }, 3, 20) },
            { "secretelixir", Rule(new[] { 12 }, 3, 12) },
            { "sharky", new FreeGameRule { Scatters = new[] { Ship, Island }, Games = { { 2, 10 }, { 3, 0 } }, Boats = true } }
        };

        // Sharky's symbols.
        private const int Chest = 7, Ship = 10, Island = 11, Shark = 13;

        /// <summary>
        /// The scatter of each slot (by slot id), the symbol that its decor shows a scatter win on.
        /// </summary>
        public Dictionary<string, int> Scatters { get; } = new Dictionary<string, int>
        {
            { "moneygame", 10 }, { "queenof", 10 }, { "bananas", 13 }, { "bookofra", 10 }, { "cleopatra", 13 },
            { "oliversbar", 15 }, { "secretelixir", 12 }, { "sharky", 12 }, { "justjewelsdeluxe", 8 },
            { "sizzlinghotdeluxe", 8 }, { "alcatraz", 10 }, { "pirate", 10 }, { "sweetlife", 10 }, { "gnome", 10 }
        };

        /// <summary>
        /// What three or more scatters pay, in total bets.
        /// </summary>
        public int ScatterPay { get; set; } = 2;

        /// <summary>
        /// The 15 symbols of the next spin or free spin instead of random ones (used once).
        /// </summary>
        public int[] NextReels { get; set; }

        /// <summary>
        /// Whether spin replies hold the "bonus" object (a reply may leave it out).
        /// </summary>
        public bool SpinHoldsBonus { get; set; } = true;

        private readonly Random reelRandom = new Random(1);

        /// <summary>
        /// A user's free game: the games left, the bet and lines of the spin that won it, its bonus
        /// symbol.
        /// </summary>
        private class FreeGamePlay
        {
            public int Left;
            public double Bet;
            public int Lines;
            public int WildBonus;
            // Sharky: the cells of the boats.
            public List<int> Boats = new List<int>();
        }

        // User id -> the free game under way.
        private readonly Dictionary<long, FreeGamePlay> freeGamePlays = new Dictionary<long, FreeGamePlay>();

        private static FreeGameRule Rule(int[] scatters, params int[] countsAndGames)
        {
            var rule = new FreeGameRule { Scatters = scatters };
            for (int i = 0; i + 1 < countsAndGames.Length; i += 2)
            {
                rule.Games[countsAndGames[i]] = countsAndGames[i + 1];
            }
            return rule;
        }

        private void AddSlotRoutes()
        {
            gameActions["spin"] = Spin;
            gameActions["freespin"] = FreeSpin;
        }

        /// <summary>
        /// The free games the user has left (0 outside a free game).
        /// </summary>
        public int FreeGamesLeft(ServerUser user)
        {
            lock (sync)
            {
                FreeGamePlay play;
                return freeGamePlays.TryGetValue(user.Id, out play) ? play.Left : 0;
            }
        }

        // action=spin, lines, bet (per line): takes lines x bet, pays the winning lines. Replies
        // SpinResponse.
        private ServerReply Spin(ServerRequest request)
        {
            ServerUser user = request.User;
            int lines = request.GetInt("lines");
            double bet = request.GetDouble("bet");
            if (lines < 1 || lines > Lines.Count)
            {
                return Error("game__invalid_lines", "Неверное число линий");
            }
            if (bet <= 0)
            {
                return Error("game__invalid_bet", "Неверная ставка");
            }
            if (user.ActualBalance < lines * bet)
            {
                return Error("game__not_enough_money", "Недостаточно средств");
            }
            AddToBalance(user, -lines * bet);
            return Data(Play(user, bet, lines, false));
        }

        // action=freespin: one of the user's free games, at the bet and lines that won them.
        // Replies FreeSpinResponse.
        private ServerReply FreeSpin(ServerRequest request)
        {
            FreeGamePlay play;
            if (!freeGamePlays.TryGetValue(request.User.Id, out play) || play.Left <= 0)
            {
                return Error("game__no_free_games", "Нет бесплатных игр");
            }
            play.Left--;
            return Data(Play(request.User, play.Bet, play.Lines, true));
        }

        /// <summary>
        /// Turns the reels, pays the user the lines, scatters and expanded bonus symbol won and
        /// starts or adds free games for the scatters.
        /// </summary>
        private Dictionary<string, object> Play(ServerUser user, double bet, int lines, bool free)
        {
            int[] symbols = NextReels ?? Enumerable.Range(0, 15).Select(i => reelRandom.Next(1, SymbolCount + 1)).ToArray();
            NextReels = null;

            var winLines = new List<int>();
            var lengths = new List<int>();
            var scores = new List<double>();
            for (int line = 1; line <= lines; line++)
            {
                int[] cells = Lines[line - 1];
                int length = 1;
                while (length < cells.Length && symbols[cells[length]] == symbols[cells[0]])
                {
                    length++;
                }
                int pays;
                if (PayTable.TryGetValue(length, out pays))
                {
                    winLines.Add(line);
                    lengths.Add(length);
                    scores.Add(pays * bet);
                }
            }
            double win = scores.Sum();

            int freeGamesWon = 0;
            FreeGameRule rule = null;
            string game = CurrentGame(user);
            if (game != null && FreeGames.TryGetValue(game, out rule))
            {
                freeGamesWon = rule.GamesFor(symbols.Count(s => rule.Scatters.Contains(s)));
            }
            FreeGamePlay play;
            freeGamePlays.TryGetValue(user.Id, out play);
            int scatter;
            double scatterWin = game != null && Scatters.TryGetValue(game, out scatter) && symbols.Count(s => s == scatter) >= 3 ? ScatterPay * bet * lines : 0;
            if (rule != null && rule.Boats && symbols.Contains(Ship) && symbols.Contains(Island))
            {
                scatterWin += 5 * bet * lines;
            }
            List<double> chestScores = free && play != null && rule != null && rule.Boats ? SailBoats(play.Boats, symbols, bet * lines) : new List<double>();
            var freeLines = new List<int>();
            double freeWin = 0;
            if (free && play != null && rule != null && rule.Expands)
            {
                int pays;
                int reels = Enumerable.Range(0, 5).Count(reel => symbols.Skip(reel * 3).Take(3).Contains(play.WildBonus));
                if (PayTable.TryGetValue(reels, out pays))
                {
                    freeLines.AddRange(Enumerable.Range(1, lines));
                    freeWin = (double)pays * bet * lines;
                }
            }
            win += scatterWin + freeWin + chestScores.Sum();
            AddToBalance(user, win);
            if (freeGamesWon > 0)
            {
                if (play == null)
                {
                    play = new FreeGamePlay { Bet = bet, Lines = lines, WildBonus = reelRandom.Next(1, 10) };
                    freeGamePlays[user.Id] = play;
                    if (rule.Boats && symbols.Contains(Ship))
                    {
                        play.Boats.Add(Array.IndexOf(symbols, Ship));
                    }
                }
                play.Left += freeGamesWon;
            }
            if (play != null && play.Left == 0)
            {
                freeGamePlays.Remove(user.Id);
            }
            string bonus = free ? null : StartBonus(user, game, symbols, bet * lines);

            Dictionary<string, object> reply = GameReply(user);
            if (SpinHoldsBonus)
            {
                reply["bonus"] = CurrentBonus(user);
            }
            reply["symbols"] = symbols;
            reply["winLines"] = winLines;
            reply["winLinesLenght"] = lengths;
            reply["scores"] = scores;
            reply["wild_coefs"] = winLines.Select(l => 1).ToList();
            reply["scatter_win"] = scatterWin;
            reply["wild_bonus"] = play != null ? play.WildBonus : 0;
            reply["freegame_count"] = freeGamesWon;
            if (bonus != null)
            {
                reply[bonus] = 1;
            }
            if (free)
            {
                reply["last"] = play == null ? 1 : 0;
                reply["free_scores"] = freeWin;
                reply["free_lines"] = freeLines;
                reply["freegame_scores"] = freeLines.Count > 0 ? new List<double> { freeWin } : chestScores;
            }
            KeepForDouble(user, reply, win, free);
            return reply;
        }

        /// <summary>
        /// Sharky's boats on a free spin: each moves a reel to the right, a ship that lands adds
        /// one and a shark on a boat sinks it. Then each boat takes the chests on its cell and the
        /// eight around it (a row up or down stays on its reel), a score each.
        /// </summary>
        private static List<double> SailBoats(List<int> boats, int[] symbols, double chestPay)
        {
            List<int> moved = boats.Select(boat => boat + 3).Where(boat => boat < symbols.Length).ToList();
            boats.Clear();
            boats.AddRange(moved);
            if (symbols.Contains(Ship))
            {
                boats.Add(Array.IndexOf(symbols, Ship));
            }
            for (int cell = 0; cell < symbols.Length; cell++)
            {
                if (symbols[cell] == Shark)
                {
                    boats.Remove(cell);
                }
            }
            var scores = new List<double>();
            foreach (int boat in boats)
            {
                for (int up = -1; up <= 1; up++)
                {
                    for (int right = -1; right <= 1; right++)
                    {
                        int row = boat % 3 - up;
                        int target = boat - up + right * 3;
                        if (row >= 0 && row <= 2 && target >= 0 && target < symbols.Length && symbols[target] == Chest)
                        {
                            scores.Add(chestPay);
                        }
                    }
                }
            }
            return scores;
        }

        private static void AddToBalance(ServerUser user, double amount)
        {
            if (user.Mode == "fun")
            {
                user.FunBalance += amount;
            }
            else
            {
                user.RealBalance += amount;
            }
        }

        /// <summary>
        /// The bonus the user plays for (his top obtained one), as game replies carry it.
        /// </summary>
        private static object CurrentBonus(ServerUser user)
        {
            UserBonus current = TopBonus(user);
            int count = user.Bonuses.Count(b => b.Obtained);
            if (current == null)
            {
                return new { bonuses_count = count };
            }
            return new { sysname = current.SysName, title = current.Name, sum = current.Sum, bonuses_count = count };
        }
    }
}
