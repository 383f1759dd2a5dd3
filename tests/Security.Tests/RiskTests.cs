using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DalveRa;
using UnityEngine;
using Xunit;
using static Security.Tests.Game;
using static Security.Tests.SlotScene;

namespace Security.Tests
{
    /// <summary>J21 red/black double and its variants, J22 five-card double, J23 offline doubles.</summary>
    public class RiskTests
    {
        private static Sprite Art(string name)
        {
            return Resources.Load<Sprite>("risk/" + name);
        }

        // ---- what the slots' scenes hold for the double ----

        /// <summary>
        /// The slot's double game: a container under the slot with the controller T (the slot
        /// controller keeps it hidden until a win is doubled; the reels make way for it).
        /// </summary>
        private static T Double<T>(GameObject slot) where T : RiskController
        {
            GameObject container = Build.Child(slot, "Double");
            T risk = SlotScene.Add<T>(container);
            SlotScene.Set(risk, "doubleGameContainer", container);
            SlotScene.Set(risk, "mainGameContainer", slot.GetComponentInChildren<SlotReelsManager>().gameObject);
            return risk;
        }

        private static GameObject Container(RiskController risk)
        {
            return risk.doubleGameContainer;
        }

        /// <summary>
        /// A slot's red/black double: the card thrower (the bear in SweetLife) and the history row,
        /// step counter, info box and sounds of the slot's kind.
        /// </summary>
        private static RedBlackRiskController RedBlack(string slot, GameObject root)
        {
            RedBlackRiskController risk = slot == "cleopatra" ? Double<CleopatraRedBlackRiskController>(root) : Double<RedBlackRiskController>(root);
            GameObject container = Container(risk);
            if (slot == "sweetlife")
            {
                SlotScene.Set(risk, "animator", SlotScene.Add<SweetLife.RedBlackAnimator>(container));
                return risk;
            }
            var cards = SlotScene.Add<DalveRa.RedBlackAnimator>(container);
            cards.gameObject.AddComponent<Animator>();
            SlotScene.Set(cards, "redResults", Results("Red", Art("red")));
            SlotScene.Set(cards, "blackResults", Results("Black", Art("black")));
            SlotScene.Set(risk, "animator", cards);
            switch (slot)
            {
                case "cleopatra":
                    SlotScene.Set(risk, "history", SlotScene.Add<CleopatraRedBlackHistory>(container));
                    break;
                case "pirate":
                    var row = SlotScene.Add<DalveRa.RedBlackHistory>(container);
                    SlotScene.Set(row, "history", Enumerable.Range(0, row.GetHeight()).Select(i =>
                        Build.Add<SpriteRenderer>(row.gameObject, "Card" + i)).ToList());
                    SlotScene.Set(risk, "history", row);
                    SlotScene.Add<Pirate.InfoBoxDouble>(container);
                    SlotScene.Add<Pirate.RiskStepCounter>(container);
                    SlotScene.Add<Pirate.Shaker>(container);
                    break;
                case "gnome":
                    SlotScene.Set(risk, "history", SlotScene.Add<RedBlackHistory>(container));
                    SlotScene.Add<GnomeInfoBoxDouble>(container);
                    SlotScene.Add<GnomeSoundsDouble>(container);
                    var step = SlotScene.Add<GnomeInfoDoubleStep>(container);
                    step.gameObject.AddComponent<UI2DSprite>();
                    SlotScene.Set(risk, "stepController", step);
                    break;
                default:
                    SlotScene.Set(risk, "history", SlotScene.Add<RedBlackHistory>(container));
                    SlotScene.Add<InfoBoxRisk>(container);
                    SlotScene.Add<RiskSoundControler>(container);
                    SlotScene.Add<StopDoubleSound>(container);
                    break;
            }
            return risk;
        }

        /// <summary>
        /// The animator's results of one colour: its state and the card it puts into the history.
        /// </summary>
        private static Array Results(string state, Sprite icon)
        {
            Type type = typeof(DalveRa.RedBlackAnimator).GetNestedType("RiskResult", BindingFlags.NonPublic);
            object result = Activator.CreateInstance(type);
            type.GetField("AnimatorStateName").SetValue(result, state);
            type.GetField("IconForHistory").SetValue(result, icon);
            Array results = Array.CreateInstance(type, 1);
            results.SetValue(result, 0);
            return results;
        }

        /// <summary>
        /// The newest card of the history row (a lost card stays in the root history's current
        /// place).
        /// </summary>
        private static Sprite Newest(RedBlackRiskController risk)
        {
            RedBlackHistoryBase history = SlotScene.Get<RedBlackHistoryBase>(risk, "history");
            if (history is RedBlackHistory)
            {
                SpriteRenderer current = SlotScene.Get<SpriteRenderer>(history, "current");
                bool shifted = current.sprite == SlotScene.Get<Sprite>(history, "defaultBack");
                return shifted ? SlotScene.Get<SpriteRenderer[]>(history, "historySlots")[4].sprite : current.sprite;
            }
            if (history is CleopatraRedBlackHistory)
            {
                return SlotScene.Get<SpriteRenderer[]>(history, "historySlots")[4].sprite;
            }
            return SlotScene.Get<List<SpriteRenderer>>(history, "history")[3].sprite;
        }

        /// <summary>
        /// The colour button: the controller's choice (and SweetLife's bear, which the same button
        /// turns).
        /// </summary>
        private static void PickRed(RedBlackRiskController risk)
        {
            var bear = SlotScene.Get<RedBlackAnimatorBase>(risk, "animator") as SweetLife.RedBlackAnimator;
            if (bear != null)
            {
                bear.RedChoise();
            }
            risk.RedChoice();
        }

        private static bool Bear(RedBlackRiskController risk, string result)
        {
            return SlotScene.Get<Animator>(SlotScene.Get<RedBlackAnimatorBase>(risk, "animator"), "bear").GetBool(result);
        }

        /// <summary>
        /// The five-card double: the dealer's card and the player's four, each a card button.
        /// </summary>
        private static FiveCardsRiskController FiveCards(GameObject root)
        {
            var risk = Double<FiveCardsRiskController>(root);
            var cards = new AbstractCardController[5];
            for (int i = 0; i < cards.Length; i++)
            {
                var card = SlotScene.Add<FullSpriteCardController>(risk.gameObject);
                card.gameObject.AddComponent<UIButton>();
                SlotScene.Set(card, "Suits", Enumerable.Range(0, 4).Select(suit => new FullSpriteCardController.Suit
                {
                    cards = Enumerable.Range(2, 13).Select(value => Art("card" + (value + 13 * suit))).ToArray()
                }).ToArray());
                cards[i] = card;
            }
            risk.Cards = cards;
            return risk;
        }

        /// <summary>
        /// The art of a card (value + 13 * suit; 54 the joker).
        /// </summary>
        private static Sprite CardArt(FiveCardsRiskController risk, int card)
        {
            return card == 54 ? SlotScene.Get<Sprite>(risk.Cards[0], "Joker") : Art("card" + card);
        }

        private static Sprite Shown(FiveCardsRiskController risk, int place)
        {
            return SlotScene.Get<SpriteRenderer>(risk.Cards[place], "CardRenderer").sprite;
        }

        /// <summary>
        /// The double button, pressed once the round's win is on offer.
        /// </summary>
        private static void EnterDouble(SlotController controller, RiskController risk)
        {
            GameObject container = Container(risk);
            Assert.False(container.activeSelf);
            Assert.True(EngineHost.RunUntil(() =>
            {
                controller.DoubleTouch();
                return container.activeSelf;
            }));
        }

        /// <summary>
        /// The slot with its red/black double, opened online; a win, doubled.
        /// </summary>
        private static SlotController RedBlackDouble(GameServer.StandInServer server, string slot, out RedBlackRiskController risk)
        {
            RedBlackRiskController built = null;
            SlotController controller = SlotScene.OpenOnline(server, slot, root => built = RedBlack(slot, root));
            risk = built;
            WinAndDouble(server, controller, risk);
            return controller;
        }

        /// <summary>
        /// Three 7s on line 1 at the default bet (5 x 10 = 50 from 1000 - 100), then the double.
        /// </summary>
        private static void WinAndDouble(GameServer.StandInServer server, SlotController controller, RiskController risk)
        {
            server.NextReels = SlotScene.WinningReels();
            controller.SpinTouch();
            EnterDouble(controller, risk);
            Assert.Equal(950, server.Users[0].RealBalance);
        }

        // ---- J21 ----

        [Theory]
        [InlineData("moneygame")]
        [InlineData("cleopatra")]
        [InlineData("pirate")]
        [InlineData("sweetlife")]
        [InlineData("gnome")]
        public void RedBlackPickShowsTheCardAndDoublesOrLosesTheWin(string slot)
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                RedBlackRiskController risk;
                SlotController controller = RedBlackDouble(server, slot, out risk);

                // Red, and the double wins: a red card (the bear's win), the win doubled and paid.
                server.NextDoubleWin = true;
                PickRed(risk);
                Assert.True(EngineHost.RunUntil(() => WinShown() == "100"));
                Assert.True(slot != "sweetlife" || Bear(risk, "Win"));
                Assert.True(EngineHost.RunUntil(() => controller.RiskStep == 2));
                EngineHost.RunFrames(20);
                Assert.True(slot == "sweetlife" || Newest(risk) == Art("red"));
                // The won step's message is gone in the next step.
                Assert.Null(SlotScene.Get<SpriteRenderer>(risk, "resultMessage").sprite);
                Assert.Equal(1000, server.Users[0].RealBalance);
                // The info box offers the next double.
                GameObject container = Container(risk);
                Assert.True(slot != "moneygame" || Text(container.GetComponentInChildren<InfoBoxRisk>(), "next") == "200");
                Assert.True(slot != "gnome" || container.GetComponentInChildren<GnomeInfoBoxDouble>().labelValue.text == "200");

                // Red again, and lost: a black card (the bear falls), no win, back to the reels.
                server.NextDoubleWin = false;
                PickRed(risk);
                Assert.True(EngineHost.RunUntil(() => !container.activeSelf));
                Assert.Equal("0", WinShown());
                Assert.True(slot == "sweetlife" ? Bear(risk, "Lose") : Newest(risk) == Art("black"));
                Assert.Equal("900", BalanceShown());
                Assert.Equal(900, Session.Balance);
                Assert.Equal(900, server.Users[0].RealBalance);
            }
        }

        [Fact]
        public void PirateDoubleBoxIsHiddenUntilTheDoubleOffersTheNextWin()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                RedBlackRiskController risk = null;
                SlotController controller = SlotScene.OpenOnline(server, "pirate", root => risk = RedBlack("pirate", root));
                var box = Container(risk).GetComponentsInChildren<Pirate.InfoBoxDouble>(true)[0];
                GameObject shown = SlotScene.Get<GameObject>(box, "infoBox");
                Assert.False(shown.activeSelf);

                WinAndDouble(server, controller, risk);
                Assert.True(shown.activeSelf);
                Assert.Equal(100, SlotScene.Get<SpriteNumber>(box, "sn").Value);
            }
        }

        [Fact]
        public void SweetLifeDoubleBoxShowsTheNextWinWhenFirstShown()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                RedBlackRiskController risk = null;
                // The scene holds the double hidden: its box is shown for the first time with it.
                SlotController controller = SlotScene.OpenOnline(server, "sweetlife", root =>
                {
                    risk = RedBlack("sweetlife", root);
                    Container(risk).SetActive(false);
                });
                WinAndDouble(server, controller, risk);
                EngineHost.RunFrames(2);
                var box = Container(risk).GetComponentInChildren<SweetLife.InfoBoxDouble>();
                Assert.True(box.infoRoot.activeSelf);
                Assert.Equal(100.0.FormatMoney(), box.DoubleToValue.text);
            }
        }

        // ---- J22 ----

        [Fact]
        public void FiveCardsPickBeatsKeepsOrLosesAgainstTheDealersCard()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                FiveCardsRiskController risk = null;
                SlotController controller = SlotScene.OpenOnline(server, "sizzlinghotdeluxe", root => risk = FiveCards(root));
                WinAndDouble(server, controller, risk);

                // The dealer's card, dealt with the spin, opens.
                int dealer = GameState.CurrentGame.DealerDoubleCard;
                Assert.True(EngineHost.RunUntil(() => Shown(risk, 0) == CardArt(risk, dealer)));

                // The second card is the joker, above any: it opens, then the others; doubled.
                server.NextCards = new[] { 10, 2, 54, 3, 4 };
                risk.SecondCardTapped();
                Assert.True(EngineHost.RunUntil(() => WinShown() == "100"));
                Assert.Equal(CardArt(risk, 54), Shown(risk, 2));
                Assert.Equal(SlotScene.Get<Sprite>(risk.Cards[1], "Back"), Shown(risk, 1));
                Assert.True(EngineHost.RunUntil(() => Shown(risk, 1) == CardArt(risk, 2)));
                Assert.Equal(CardArt(risk, 4), Shown(risk, 4));
                Assert.Equal(1000, server.Users[0].RealBalance);

                // The next dealer's card is the ten of hearts; the ten of clubs keeps the win.
                Assert.True(EngineHost.RunUntil(() => controller.RiskStep == 2 && Shown(risk, 0) == CardArt(risk, 10)));
                server.NextCards = new[] { 30, 2, 3, 23, 4 };
                risk.ThirdCardTapped();
                Assert.True(EngineHost.RunUntil(() => Shown(risk, 3) == CardArt(risk, 23)));
                Assert.Equal("100", WinShown());
                Assert.Equal(1000, server.Users[0].RealBalance);

                // Against the four of diamonds a two loses the win; back to the reels.
                Assert.True(EngineHost.RunUntil(() => controller.RiskStep == 3 && Shown(risk, 0) == CardArt(risk, 30)));
                server.NextCards = new[] { 5, 2, 6, 7, 8 };
                risk.FirstCardTapped();
                Assert.True(EngineHost.RunUntil(() => Shown(risk, 1) == CardArt(risk, 2)));
                Assert.Equal("0", WinShown());
                Assert.True(EngineHost.RunUntil(() => !Container(risk).activeSelf));
                Assert.Equal("900", BalanceShown());
                Assert.Equal(900, server.Users[0].RealBalance);
            }
        }

        // ---- J23 ----

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void OfflineDoubleIsPlayedLocallyIntoTheOfflineBalance(bool fiveCards)
        {
            Game.Start(network: false);
            Splash();
            RiskController risk = null;
            SlotController controller = SlotScene.OpenOffline("fruit", SlotScene.Masks(GameServer.StandInServer.StandardLines),
                root => risk = fiveCards ? FiveCards(root) : RedBlack("moneygame", root));
            var spins = 0;
            double won = 0;
            bool? doubled = null;
            EventMessenger.AddListener(EventMessenger.EVENT_SPIN, () => spins++);
            EventMessenger.AddListener<WMWinInfo>(EventMessenger.EVENT_WIN, win => won += win.amount);
            EventMessenger.AddListener(EventMessenger.EVENT_DOUBLE_WIN, () => doubled = true);
            EventMessenger.AddListener(EventMessenger.EVENT_DOUBLE_LOSE, () => doubled = false);

            // Autoplay until a spin file's win (line 1, 5 bets of 1), then the double of it.
            controller.AutoplayTouch();
            Assert.True(EngineHost.RunUntil(() => won > 0));
            controller.AutoplayTouch();
            EnterDouble(controller, risk);
            int dealer = GameState.CurrentGame.DealerDoubleCard;
            var cards = risk as FiveCardsRiskController;
            if (cards != null)
            {
                Assert.True(EngineHost.RunUntil(() => Shown(cards, 0) == CardArt(cards, dealer)));
                cards.FirstCardTapped();
            }
            else
            {
                ((RedBlackRiskController)risk).RedChoice();
            }
            Assert.True(EngineHost.RunUntil(() => doubled != null));

            // Doubled, kept (five cards: the picked card equals the dealer's) or lost, as shown.
            double win = doubled == true ? won * 2 : 0;
            if (cards != null)
            {
                int picked = GameState.CurrentGame.DoubleCards[1];
                Assert.Equal(CardArt(cards, picked), Shown(cards, 1));
                bool equal = CardDescriptor.FromIndex(picked).IntValue == CardDescriptor.FromIndex(dealer).IntValue;
                Assert.Equal(equal && doubled == true, GameState.CurrentGame.IsDoubleForward);
                win = equal && doubled == true ? won : win;
            }
            Assert.Equal(win.FormatMoney(false), WinShown());

            // Taken once the step is over (or lost): the offline balance holds it.
            Assert.True(EngineHost.RunUntil(() => controller.RiskStep == 2 || !Container(risk).activeSelf));
            EngineHost.RunFrames(20);
            controller.SpinTouch();
            double balance = 1000 - GameState.CurrentGame.TotalBet * spins + win;
            Assert.True(EngineHost.RunUntil(() => !Container(risk).activeSelf && BalanceShown() == balance.FormatMoney(false)));
            Assert.Equal(balance, GamePrefs.GetDouble("OfflineBalance"));
            Assert.Equal(balance, Session.Balance);
        }

        // ---- the rules the doubles rest on ----

        [Fact]
        public void TheStepAfterTheLastAllowedDoubleTakesTheWin()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                RedBlackRiskController risk;
                SlotController controller = RedBlackDouble(server, "moneygame", out risk);

                // Five doubles won (50 to 1600); the step counter then ends the double.
                for (int step = 1; step <= RiskStepController.MAX_DOUBLES_COUNT; step++)
                {
                    server.NextDoubleWin = true;
                    risk.RedChoice();
                    Assert.True(EngineHost.RunUntil(() => controller.RiskStep == step + 1 || !Container(risk).activeSelf));
                }
                Assert.False(Container(risk).activeSelf);
                Assert.Equal(1600.0.FormatMoney(false), WinShown());
                Assert.Equal(2500.0.FormatMoney(false), BalanceShown());
                Assert.Equal(2500, server.Users[0].RealBalance);
            }
        }

        [Fact]
        public void ADoubleAnsweredAfterTheWinWasTakenLeavesTheNextWinFreeToTake()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                RedBlackRiskController risk;
                SlotController controller = RedBlackDouble(server, "moneygame", out risk);

                // Red, and the win taken (the spin button) before the answer comes.
                server.NextDoubleWin = true;
                risk.RedChoice();
                controller.SpinTouch();
                Assert.False(Container(risk).activeSelf);
                Assert.True(EngineHost.RunUntil(() => GameState.CurrentGame.TotalWinScore == 100));

                // The next win (950 - 100 staked) can be taken: the server's 1000 after the double,
                // - 100 + 50.
                server.NextReels = SlotScene.WinningReels();
                controller.SpinTouch();
                Assert.True(EngineHost.RunUntil(() => BalanceShown() == "850"));
                Assert.True(EngineHost.RunUntil(() =>
                {
                    controller.SpinTouch();
                    return BalanceShown() == "950";
                }));
            }
        }

        [Fact]
        public void TakingEndsTheDoubleAndAFailedDoubleKeepsTheWin()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                RedBlackRiskController risk;
                SlotController controller = RedBlackDouble(server, "moneygame", out risk);

                // One double won, then the win taken (the spin button): 900 + 100.
                server.NextDoubleWin = true;
                risk.RedChoice();
                Assert.True(EngineHost.RunUntil(() => controller.RiskStep == 2));
                EngineHost.RunFrames(20);
                controller.SpinTouch();
                Assert.False(Container(risk).activeSelf);
                Assert.Equal(1000.0.FormatMoney(false), BalanceShown());

                // The next win's double fails (the session is gone): back to the reels, the win kept.
                WinAndDouble(server, controller, risk);
                Action restore = DropSessions(server);
                risk.RedChoice();
                Assert.True(EngineHost.RunUntil(() => !Container(risk).activeSelf));
                Assert.Equal("950", BalanceShown());
                Assert.Equal(950, server.Users[0].RealBalance);

                // The reels play on.
                restore();
                server.NextReels = SlotScene.LosingReels();
                controller.SpinTouch();
                Assert.True(EngineHost.RunUntil(() => BalanceShown() == "850"));
                Assert.Equal(850, server.Users[0].RealBalance);
            }
        }
    }
}
