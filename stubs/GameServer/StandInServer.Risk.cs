// Stand-in for the game's server (not the real server): the double ("risk") action of /game.json,
// red/black and five cards, on the user's last win, from a seeded random source.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class StandInServer
    {
        private const int Joker = 54;

        /// <summary>
        /// The outcome of the next red/black double instead of a random one (used once).
        /// </summary>
        public bool? NextDoubleWin { get; set; }

        /// <summary>
        /// The five cards of the next five-card double instead of random ones (used once): the
        /// dealer's card of the step after it first, then the player's cards 1 to 4. A card is
        /// value + 13 * suit (value 2..14, suit 0..3); 54 is the joker, above the ace.
        /// </summary>
        public int[] NextCards { get; set; }

        private readonly Random riskRandom = new Random(1);

        /// <summary>
        /// A user's win that a double plays for, and the dealer's card it is compared with.
        /// </summary>
        private class DoublePlay
        {
            public double Win;
            public int DealerCard;
        }

        // User id -> the last win and dealer card.
        private readonly Dictionary<long, DoublePlay> doublePlays = new Dictionary<long, DoublePlay>();

        private void AddRiskRoutes()
        {
            gameActions["double"] = Double;
        }

        /// <summary>
        /// After a spin or free spin: its win is what a double plays for (a free game's wins add
        /// up), and the dealer's card of the five-card double goes into the reply (cardForDouble).
        /// </summary>
        private void KeepForDouble(ServerUser user, Dictionary<string, object> reply, double win, bool free)
        {
            DoublePlay play;
            if (!doublePlays.TryGetValue(user.Id, out play))
            {
                play = new DoublePlay();
                doublePlays[user.Id] = play;
            }
            play.Win = free ? play.Win + win : win;
            play.DealerCard = riskRandom.Next(2, Joker);
            reply["cardForDouble"] = play.DealerCard;
        }

        // action=double[, card=1..4]: doubles the last win or loses it; without a card red/black at
        // even odds, with a card the five-card double (the picked card against the dealer's:
        // higher doubles, equal keeps, lower loses). Replies FiveCardsDoubleResponse.
        private ServerReply Double(ServerRequest request)
        {
            ServerUser user = request.User;
            DoublePlay play;
            if (!doublePlays.TryGetValue(user.Id, out play) || play.Win <= 0)
            {
                return Error("game__nothing_to_double", "Нет выигрыша для удвоения");
            }
            bool win;
            bool kept = false;
            int[] cards = null;
            if (request.Get("card").Length == 0)
            {
                win = NextDoubleWin ?? riskRandom.Next(2) == 1;
                NextDoubleWin = null;
            }
            else
            {
                int card = request.GetInt("card");
                if (card < 1 || card > 4)
                {
                    return Error("game__invalid_card", "Неверная карта");
                }
                cards = NextCards ?? Deal();
                NextCards = null;
                int picked = CardValue(cards[card]);
                int dealer = CardValue(play.DealerCard);
                win = picked >= dealer;
                kept = picked == dealer;
                play.DealerCard = cards[0];
            }
            if (!kept)
            {
                AddToBalance(user, win ? play.Win : -play.Win);
                play.Win = win ? play.Win * 2 : 0;
            }
            Dictionary<string, object> reply = GameReply(user);
            reply["bonus"] = CurrentBonus(user);
            reply["win"] = win ? 1 : 0;
            if (cards != null)
            {
                reply["cards"] = cards;
            }
            return Data(reply);
        }

        /// <summary>
        /// Five different cards of the deck (no joker).
        /// </summary>
        private int[] Deal()
        {
            return Enumerable.Range(2, Joker - 2).OrderBy(card => riskRandom.Next()).Take(5).ToArray();
        }

        /// <summary>
        /// A card's value, suit left out: 2..14, the joker 15.
        /// </summary>
        private static int CardValue(int card)
        {
            return card == Joker ? 15 : (card - 2) % 13 + 2;
        }
    }
}
