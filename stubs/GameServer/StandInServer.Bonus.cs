// Stand-in for the game's server (not the real server): the bonus games that a spin brings (action
// "bonus" of /game.json with step "safe" or "door"), each step decided by a seeded random source and
// paid to the balance, and the fun API's door game (POST /game/door/{slot}). In a game with doors,
// as the client plays it, a winning pick goes on or starts the doors (a winning last pick starts
// them), and only a losing pick ends the game, when no lives are left (a lost last pick leaves none).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>
    /// A bonus game of a slot: the spin reply's flag (Keyword) and the symbol that brings it (Count
    /// or more anywhere on the reels), and how it is played. It starts with a life for each symbol
    /// beyond two (and one more with BetLife when the spin's total bet reaches bet4life), in its
    /// safe stage (picks; a lost pick costs a life, or ends it with LossEnds) unless DoorOnly. The
    /// pick that wins for the DoorAfter-th time opens its door stage (startDoor); Picks (or one per
    /// symbol, at most five, with PickPerSymbol) caps the picks: the last pick opens the door stage
    /// when it wins (where there is one), else it ends the game. A door that loses, or the last of
    /// its Doors, ends it.
    /// </summary>
    public class BonusGameRule
    {
        public string Keyword;
        public int Symbol;
        public int Count = 3;
        public bool LossEnds;
        public bool BetLife;
        public int Picks;
        public bool PickPerSymbol;
        public int DoorAfter;
        public bool DoorOnly;
        public int Doors = 1;
    }

    public partial class StandInServer
    {
        /// <summary>
        /// The bonus games of each slot (by slot id), the first whose symbols are on the reels
        /// coming with the spin: Pirate's barrels (9s) and chests (10s), the dig and raft of
        /// Alcatraz, the hives and doors of SweetLife, the wagons and super chest of Gnome (9s),
        /// Island's lines (9s) and one-pick safe (10s), and the key and vault doors of Fruit (9s).
        /// </summary>
        public Dictionary<string, BonusGameRule[]> BonusGames { get; } = new Dictionary<string, BonusGameRule[]>
        {
            {
                "pirate", new[]
                {
                    new BonusGameRule { Keyword = "superbarrel", Symbol = 9, LossEnds = true },
                    new BonusGameRule { Keyword = "superchest", Symbol = 10, LossEnds = true, PickPerSymbol = true }
                }
            },
            { "alcatraz", new[] { new BonusGameRule { Keyword = "supergame", Symbol = 9, BetLife = true, DoorAfter = 3, Doors = 3 } } },
            { "sweetlife", new[] { new BonusGameRule { Keyword = "supergame", Symbol = 9, DoorAfter = 3, Picks = 5 } } },
            { "gnome", new[] { new BonusGameRule { Keyword = "supergame", Symbol = 9, BetLife = true, DoorAfter = 3, Picks = 5 } } },
            { "island", new[] { new BonusGameRule { Keyword = "supergame", Symbol = 9, DoorOnly = true }, new BonusGameRule { Keyword = "selectbox", Symbol = 10, Picks = 1 } } },
            { "fruit", new[] { new BonusGameRule { Keyword = "selectkey", Symbol = 9, DoorOnly = true, Doors = 2 } } }
        };

        /// <summary>
        /// The chance that a bonus step wins.
        /// </summary>
        public double BonusWinChance { get; set; } = 0.5;

        /// <summary>
        /// Whether the next bonus steps win, instead of a random draw (each used once).
        /// </summary>
        public Queue<bool> NextBonusSteps { get; } = new Queue<bool>();

        private readonly Random bonusRandom = new Random(2);

        /// <summary>
        /// A user's bonus game under way: its rule, the total bet of the spin that brought it, the
        /// lives and picks left, the picks won, whether it is at its doors and the doors opened.
        /// </summary>
        private class BonusPlay
        {
            public BonusGameRule Rule;
            public double Bet;
            public int Lives;
            public int PicksLeft;
            public int Wins;
            public bool Doors;
            public int DoorsOpened;
        }

        // User id -> the bonus game under way (until it ends or the next paid spin).
        private readonly Dictionary<long, BonusPlay> bonusPlays = new Dictionary<long, BonusPlay>();

        private void AddBonusRoutes()
        {
            gameActions["bonus"] = BonusStep;
            foreach (string slot in Games)
            {
                Route("POST", "/game/door/" + slot, FunDoor);
            }
        }

        /// <summary>
        /// Whether the user has a bonus game under way.
        /// </summary>
        public bool InBonusGame(ServerUser user)
        {
            lock (sync)
            {
                return bonusPlays.ContainsKey(user.Id);
            }
        }

        /// <summary>
        /// After a paid spin of the game: the bonus game that its symbols bring (its keyword, for
        /// the reply's flag), or null; it replaces the one under way.
        /// </summary>
        private string StartBonus(ServerUser user, string game, int[] symbols, double totalBet)
        {
            bonusPlays.Remove(user.Id);
            BonusGameRule[] rules;
            if (game == null || !BonusGames.TryGetValue(game, out rules))
            {
                return null;
            }
            foreach (BonusGameRule rule in rules)
            {
                int count = symbols.Count(s => s == rule.Symbol);
                if (count < rule.Count)
                {
                    continue;
                }
                var play = new BonusPlay
                {
                    Rule = rule,
                    Bet = totalBet,
                    Lives = Math.Max(1, count - 2) + (rule.BetLife && totalBet >= BetForLife ? 1 : 0),
                    PicksLeft = rule.PickPerSymbol ? Math.Min(count, 5) : rule.Picks > 0 ? rule.Picks : -1,
                    Doors = rule.DoorOnly
                };
                bonusPlays[user.Id] = play;
                return rule.Keyword;
            }
            return null;
        }

        /// <summary>
        /// The next bonus step's coefficient: 1 to 5 when it wins, 0 when it loses.
        /// </summary>
        private int NextBonusCoef()
        {
            bool win = NextBonusSteps.Count > 0 ? NextBonusSteps.Dequeue() : bonusRandom.NextDouble() < BonusWinChance;
            return win ? bonusRandom.Next(1, 6) : 0;
        }

        // action=bonus, step=safe|door: one step of the user's bonus game. A winning step pays a
        // coefficient (1 to 5) times the spin's total bet. Replies BonusResponse.
        private ServerReply BonusStep(ServerRequest request)
        {
            ServerUser user = request.User;
            string step = request.Get("step");
            if (step != "safe" && step != "door")
            {
                return Error("game__invalid_step", "Неверный шаг бонусной игры: " + step);
            }
            BonusPlay play;
            if (!bonusPlays.TryGetValue(user.Id, out play))
            {
                return Error("game__no_bonus", "Нет бонусной игры");
            }
            if (play.Doors != (step == "door"))
            {
                return Error("game__invalid_step", "Этот шаг сейчас не играется: " + step);
            }

            int coef = NextBonusCoef();
            bool win = coef > 0;
            double scores = coef * play.Bet;
            Dictionary<string, object> reply;
            if (step == "safe")
            {
                int dice = bonusRandom.Next(1, 7);
                int symbol = win ? bonusRandom.Next(1, 5) : 0;
                int item = win ? bonusRandom.Next(1, 4) : 0;
                bool startDoor = false;
                if (win)
                {
                    play.Wins++;
                    startDoor = play.Rule.DoorAfter > 0 && play.Wins >= play.Rule.DoorAfter;
                }
                else
                {
                    play.Lives = play.Rule.LossEnds ? 0 : play.Lives - 1;
                }
                if (play.PicksLeft > 0)
                {
                    play.PicksLeft--;
                    if (play.PicksLeft == 0 && win && play.Rule.DoorAfter > 0)
                    {
                        startDoor = true;
                    }
                    else if (play.PicksLeft == 0 && !startDoor)
                    {
                        play.Lives = 0;
                    }
                }
                play.Doors = startDoor;
                if (play.Lives <= 0 && !startDoor)
                {
                    bonusPlays.Remove(user.Id);
                }
                AddToBalance(user, scores);
                reply = GameReply(user);
                reply["startDoor"] = startDoor ? 1 : 0;
                reply["dice"] = dice;
                reply["symbol"] = symbol;
                reply["item"] = item;
            }
            else
            {
                play.DoorsOpened++;
                if (!win || play.DoorsOpened >= play.Rule.Doors)
                {
                    bonusPlays.Remove(user.Id);
                }
                AddToBalance(user, scores);
                reply = GameReply(user);
                reply["startDoor2"] = win ? 1 : 0;
            }
            reply["bonus"] = CurrentBonus(user);
            reply["scores"] = scores;
            reply["coef"] = coef;
            reply["lifes"] = Math.Max(0, play.Lives);
            return Data(reply);
        }

        // POST /game/door/{slot}, betLine, linesCount: the fun API's door game on the fun balance. A
        // winning door pays a coefficient (1 to 5) times the bet. Replies, in the fun envelope
        // ({"data": …} or {"error": {"code", "message", "errors"}}), FunSafeDoorFreeGameResponse.
        private ServerReply FunDoor(ServerRequest request)
        {
            ServerUser user = request.User;
            if (user == null)
            {
                return FunError(401, "user", "notAuthorized", "Войдите в аккаунт");
            }
            int betLine = request.GetInt("betLine");
            int linesCount = request.GetInt("linesCount");
            if (betLine < 1 || linesCount < 1 || linesCount > Lines.Count)
            {
                return FunError(400, "game", "invalidBet", "Неверная ставка");
            }
            int coef = NextBonusCoef();
            int scores = coef * betLine * linesCount;
            user.FunBalance += scores;
            return Json(new
            {
                data = new
                {
                    Coef = coef,
                    Scores = scores,
                    User = new { level = LevelOf(user).Number, balance = (long)user.FunBalance }
                }
            });
        }

        private static ServerReply FunError(int code, string domain, string reason, string message)
        {
            return Json(new
            {
                error = new
                {
                    code = code,
                    message = message,
                    errors = new[] { new { domain = domain, reason = reason, message = message } }
                }
            });
        }
    }
}
