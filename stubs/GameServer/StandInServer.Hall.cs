// Stand-in for the game's server (not the real server): the game hall's routes (the /game.json
// dispatch with its mode and state actions, the demo balance top-up) and the slot bundles of the
// file domain.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GameServer
{
    public partial class StandInServer
    {
        /// <summary>
        /// The actions of POST /game.json by their "action" param. Each area adds its own in its
        /// constructor hook (e.g. gameActions["spin"] = Spin); a game action runs only with a
        /// session (request.User is set). GameReply gives the keys every game reply shares.
        /// </summary>
        private readonly Dictionary<string, Func<ServerRequest, ServerReply>> gameActions =
            new Dictionary<string, Func<ServerRequest, ServerReply>>();

        /// <summary>
        /// The slots the server runs (the games that the state action opens).
        /// </summary>
        public List<string> Games { get; } = new List<string>
        {
            "fruit", "moneygame", "queenof", "bananas", "bookofra", "cleopatra", "justjewelsdeluxe", "oliversbar",
            "secretelixir", "sharky", "sizzlinghotdeluxe", "alcatraz", "pirate", "sweetlife", "gnome", "island"
        };

        /// <summary>
        /// The slot bundles the file domain serves at
        /// /mobile/unity/prod/{version}/torrotro/android/{id}.bundle, by slot id: a placeholder for
        /// each game at first; a test may change one or remove it (the download then answers 404).
        /// </summary>
        public readonly Dictionary<string, byte[]> SlotBundles = new Dictionary<string, byte[]>();

        /// <summary>
        /// The bets a slot offers; the state action gives those within the user's level
        /// (min_bet..max_bet).
        /// </summary>
        public List<double> Bets { get; } = new List<double> { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 };

        /// <summary>
        /// The bet a slot starts with, and the bet4life setting, of every slot.
        /// </summary>
        public double DefaultBet { get; set; } = 10;

        public double BetForLife { get; set; } = 1;

        // User id -> the slot that the user's last state action opened.
        private readonly Dictionary<long, string> currentGames = new Dictionary<long, string>();

        private void AddHallRoutes()
        {
            foreach (string slot in Games)
            {
                SlotBundles[slot] = PlaceholderBundle(slot, 1);
            }
            Route("POST", "/game.json", Game, true);
            Route("POST", "/v2/user/balance/fun.json", AddFunBalance, true);
            gameActions["mode"] = SetMode;
            gameActions["state"] = OpenGame;
            FileRoute("/mobile/unity/prod/[^/]+/torrotro/android/([^/]+)\\.bundle", SlotBundle);
        }

        /// <summary>
        /// A placeholder bundle file (the art is not here): a few bytes naming the slot and a version.
        /// </summary>
        public static byte[] PlaceholderBundle(string slot, int version)
        {
            return Encoding.UTF8.GetBytes(string.Format("UnityFS placeholder bundle: {0}, version {1}\n", slot, version));
        }

        /// <summary>
        /// The slot that the user's last state action opened, or null.
        /// </summary>
        public string CurrentGame(ServerUser user)
        {
            string game;
            return user != null && currentGames.TryGetValue(user.Id, out game) ? game : null;
        }

        /// <summary>
        /// The keys every game reply has (GameBaseResponse): the balance of the user's mode and his
        /// level, and bonus_up once for a bonus obtained since the last game reply; an action adds
        /// its own keys to it.
        /// </summary>
        private Dictionary<string, object> GameReply(ServerUser user)
        {
            ServerLevel level = LevelOf(user);
            int index = Levels.IndexOf(level);
            ServerLevel next = index + 1 < Levels.Count ? Levels[index + 1] : null;
            double span = level.MaxExp - level.MinExp;
            var reply = new Dictionary<string, object>
            {
                { "balance", user.ActualBalance },
                {
                    "level", new
                    {
                        exp = user.Exp,
                        progress = span > 0 ? Math.Min(100.0, (user.Exp - level.MinExp) * 100.0 / span) : 100.0,
                        points = user.Points,
                        current_level = new
                        {
                            level = level.Number,
                            sysname = level.SysName,
                            name = level.Name,
                            max_exp = level.MaxExp,
                            min_exp = level.MinExp,
                            min_bet = level.MinBet,
                            max_bet = level.MaxBet,
                            bonus = level.Bonus
                        },
                        next_level = next == null ? null : new { level = next.Number, sysname = next.SysName, name = next.Name }
                    }
                }
            };
            UserBonus up = user.Bonuses.FirstOrDefault(b => b.Obtained && !b.Announced);
            if (up != null)
            {
                up.Announced = true;
                reply["bonus_up"] = new { sysname = up.SysName, title = up.Name, sum = up.Sum };
            }
            return reply;
        }

        // POST /game.json: the action named by the "action" param.
        private ServerReply Game(ServerRequest request)
        {
            Func<ServerRequest, ServerReply> action;
            if (!gameActions.TryGetValue(request.Get("action"), out action))
            {
                return Error("game__unknown_action", "Неизвестное действие: " + request.Get("action"));
            }
            return action(request);
        }

        // action=mode, mode=fun|real: the balance the games play with. Replies ModeData.
        private ServerReply SetMode(ServerRequest request)
        {
            string mode = request.Get("mode");
            if (mode != "fun" && mode != "real")
            {
                return Error("game__invalid_mode", "Неверный режим игры: " + mode);
            }
            request.User.Mode = mode;
            return Data(new { mode = mode, balance = request.User.ActualBalance });
        }

        // action=state, game=slot id: opens the slot for the later game actions. Replies
        // SlotStateResponse: the shared keys and the bet settings of the user's level.
        private ServerReply OpenGame(ServerRequest request)
        {
            string game = request.Get("game");
            if (!Games.Contains(game))
            {
                return Error("game__not_found", "Игра не найдена: " + game);
            }
            currentGames[request.User.Id] = game;
            ServerLevel level = LevelOf(request.User);
            List<double> bets = Bets.Where(bet => bet >= level.MinBet && bet <= level.MaxBet).ToList();
            Dictionary<string, object> reply = GameReply(request.User);
            reply["settings"] = new
            {
                bet4life = BetForLife,
                min_bet = level.MinBet,
                max_bet = level.MaxBet,
                default_bet = Math.Min(Math.Max(DefaultBet, level.MinBet), level.MaxBet),
                bets = bets
            };
            return Data(reply);
        }

        // POST /v2/user/balance/fun.json, amount: adds a whole positive amount to the fun balance.
        private ServerReply AddFunBalance(ServerRequest request)
        {
            int amount = request.GetInt("amount");
            if (amount <= 0)
            {
                return Error("user__invalid_amount", "Неверная сумма");
            }
            request.User.FunBalance += amount;
            return Data(new { balance_fun = request.User.FunBalance });
        }

        // The bundle of the slot named in the path; 404 when there is none.
        private ServerReply SlotBundle(ServerRequest request)
        {
            byte[] bundle;
            if (!SlotBundles.TryGetValue(request.Match.Groups[1].Value, out bundle))
            {
                return Text("No such bundle", status: 404);
            }
            return new ServerReply { ContentType = "application/octet-stream", Body = bundle };
        }
    }
}
