using System;
using System.Collections.Generic;
using System.Linq;
using DalveRa;
using UnityEngine;
using Xunit;
using static Security.Tests.Game;
using static Security.Tests.SlotScene;

namespace Security.Tests
{
    /// <summary>J18 spins and win lines in every decor, J19 free spins, J20 offline spins.</summary>
    public class SlotTests
    {
        /// <summary>
        /// What each slot's scene holds: its decor components (the InfoBoxMain slots show their
        /// lines with the common ReelsDecor), the decor first.
        /// </summary>
        private static List<Component> Decor(string slot, GameObject root)
        {
            var parts = new List<Component>();
            switch (slot)
            {
                case "bananas": parts.Add(SlotScene.Add<Bananas.ReelsDecor>(root)); break;
                case "bookofra": parts.Add(SlotScene.Add<BookOfRa.ReelsDecor>(root)); SlotScene.Add<BookOfRa.ReelStopSound>(root); break;
                case "cleopatra": parts.Add(SlotScene.Add<Cleopatra.ReelsDecor>(root)); SlotScene.Add<Cleopatra.ReelStopSound>(root); break;
                case "justjewelsdeluxe": parts.Add(SlotScene.Add<JustJewels.ReelsDecor>(root)); break;
                case "oliversbar": parts.Add(SlotScene.Add<OliversBar.ReelsDecor>(root)); break;
                case "sharky": parts.Add(SlotScene.Add<Sharky.ReelsDecor>(root)); break;
                case "sizzlinghotdeluxe": parts.Add(SlotScene.Add<SizzlingHotDeluxe.ReelsDecor>(root)); break;
                case "secretelixir":
                    // The bottle reel, the slot's fifth, holds five bottles; the middle three show.
                    GameObject bottles = root.GetComponentInChildren<SlotReelsManager>().transform.GetChild(4).gameObject;
                    for (int cell = 3; cell < 5; cell++)
                    {
                        GameObject bottle = Build.Child(bottles, "Cell" + cell);
                        bottle.AddComponent<SpriteRenderer>();
                        bottle.AddComponent<SlotAnimationPlayer>();
                    }
                    var elixir = SlotScene.Add<SecretElixir.ReelsDecor>(root);
                    // The bottle reel turns the slot's fifth reel.
                    SlotScene.Set(SlotScene.Get<MultiplierReel>(elixir, "lastReel"), "ReelsParent", root.GetComponentInChildren<SlotReelsManager>().transform);
                    parts.Add(elixir);
                    break;
                default:
                    var decor = SlotScene.Add<ReelsDecor>(root);
                    SlotScene.Set(decor, "scatter", 10);
                    parts.Add(decor);
                    switch (slot)
                    {
                        case "alcatraz": parts.Add(SlotScene.Add<Alcatraz.InfoBoxMain>(root)); break;
                        case "pirate": parts.Add(SlotScene.Add<Pirate.InfoBoxMain>(root)); break;
                        case "sweetlife": parts.Add(SlotScene.Add<SweetLife.InfoBoxMain>(root)); break;
                        case "gnome": parts.Add(SlotScene.Add<GnomeInfoBoxMain>(root)); SlotScene.Add<GnomeSoundsMain>(root); break;
                    }
                    break;
            }
            return parts;
        }

        /// <summary>
        /// The amount as the decors show it, with or without the currency.
        /// </summary>
        private static void Money(double amount, string shown)
        {
            Assert.Contains(shown, new[] { amount.FormatMoney(false), amount.FormatMoney() });
        }

        /// <summary>
        /// Money Game with its decor, opened online.
        /// </summary>
        private static SlotController MoneyGame(GameServer.StandInServer server, out Component decor)
        {
            List<Component> parts = null;
            SlotController controller = SlotScene.OpenOnline(server, "moneygame", root => parts = Decor("moneygame", root));
            decor = parts[0];
            return controller;
        }

        [Theory]
        [InlineData("moneygame")]
        [InlineData("bananas")]
        [InlineData("bookofra")]
        [InlineData("cleopatra")]
        [InlineData("justjewelsdeluxe")]
        [InlineData("oliversbar")]
        [InlineData("secretelixir")]
        [InlineData("sharky")]
        [InlineData("sizzlinghotdeluxe")]
        [InlineData("alcatraz")]
        [InlineData("pirate")]
        [InlineData("sweetlife")]
        [InlineData("gnome")]
        public void WinningLineIsFramedShownAndPaid(string slot)
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                List<Component> parts = null;
                SlotController controller = SlotScene.OpenOnline(server, slot, root => parts = Decor(slot, root));
                // Ten lines at the slot's default bet of 10 from a balance of 1000.
                Assert.Equal("10", Text(CommonHelper.SlotMenuInfoBar, "linesLabel"));
                Assert.Equal("100", Text(CommonHelper.SlotMenuInfoBar, "totalBetLabel"));

                server.NextReels = SlotScene.WinningReels();
                controller.SpinTouch();

                // Three 7s on line 1 pay 5 x 10; the round ends with the win in the balance.
                Assert.True(EngineHost.RunUntil(() => BalanceShown() == "950"));
                Assert.Equal(950, Session.Balance);
                Assert.Equal(950, server.Users[0].RealBalance);
                Assert.Equal(50, CommonHelper.SlotMenuInfoBar.Win);
                Component decor = parts[0];
                Assert.True(SlotScene.Framed(decor, decor is ReelsDecor ? "overlay" : "winningOverlay", 1, 1, 4, 7));
                Money(50, decor is Bananas.ReelsDecor ? Text(decor, "topTableLabel") : Text(SlotScene.Get<LineScore>(decor, "lineScoreObject"), "label"));
                if (parts.Count > 1)
                {
                    // The info box of the slot shows the line's win.
                    Money(50, Text(parts[1], "lineScoreLabel"));
                }
            }
        }

        [Fact]
        public void SpinReplyWithoutTheBonusObjectEndsTheRound()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                Component decor;
                SlotController controller = MoneyGame(server, out decor);

                server.SpinHoldsBonus = false;
                server.NextReels = SlotScene.WinningReels();
                controller.SpinTouch();
                Assert.True(EngineHost.RunUntil(() => BalanceShown() == "950"));
            }
        }

        [Theory]
        [InlineData("justjewelsdeluxe", 8)]
        [InlineData("sizzlinghotdeluxe", 8)]
        [InlineData("sharky", 12)]
        [InlineData("alcatraz", 10)]
        [InlineData("pirate", 10)]
        [InlineData("sweetlife", 10)]
        [InlineData("gnome", 10)]
        public void ScattersAnywhereAreShownAndPaid(string slot, int scatter)
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                List<Component> parts = null;
                SlotController controller = SlotScene.OpenOnline(server, slot, root => parts = Decor(slot, root));

                server.NextReels = SlotScene.WithScatters(SlotScene.LosingReels(), scatter, scatter, scatter);
                controller.SpinTouch();

                // No line pays; three scatters anywhere pay twice the total bet of 100.
                Assert.True(EngineHost.RunUntil(() => BalanceShown() == 1100.0.FormatMoney(false)));
                Assert.Equal(1100, server.Users[0].RealBalance);
                Assert.Equal(200, CommonHelper.SlotMenuInfoBar.Win);
                if (parts.Count > 1)
                {
                    Money(200, Text(parts[1], "lineScoreLabel"));
                }
            }
        }

        [Theory]
        [InlineData("moneygame", 10, 15)]
        [InlineData("queenof", 10, 8)]
        [InlineData("bananas", 13, 45)]
        [InlineData("bookofra", 10, 10)]
        [InlineData("cleopatra", 13, 10)]
        [InlineData("oliversbar", 15, 20)]
        [InlineData("secretelixir", 12, 12)]
        [InlineData("sharky", 10, 10)]
        public void ScattersStartFreeSpinsThatCountDownToTheTotal(string slot, int scatter, int freeSpins)
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                // The elixir's fifth reel holds only bottles the slot knows (1 to 3).
                server.SymbolCount = slot == "secretelixir" ? 3 : server.SymbolCount;
                List<Component> parts = null;
                SlotController controller = SlotScene.OpenOnline(server, slot, root => parts = Decor(slot, root));
                Component decor = parts[0];
                UILabel infobox = SlotScene.Get<UILabel>(decor, "infobox");

                // Sharky's free games come with a ship and an island.
                server.NextReels = slot == "sharky"
                    ? SlotScene.WithScatters(SlotScene.WinningReels(), 10, 11)
                    : SlotScene.WithScatters(SlotScene.WinningReels(), scatter, scatter, scatter);
                controller.SpinTouch();
                if (slot == "cleopatra")
                {
                    OpenTheBook((Cleopatra.ReelsDecor)decor);
                }
                if (slot == "bookofra")
                {
                    // The first free spin has the symbol that the book chose on reels 0, 2 and 4.
                    Assert.True(EngineHost.RunUntil(() => GameState.FreeGame.WildBonus > 0));
                    int symbol = GameState.FreeGame.WildBonus;
                    server.NextReels = Enumerable.Range(0, 15).Select(cell => cell / 3 % 2 == 0 ? symbol : symbol % 9 + 1).ToArray();
                }
                if (slot == "sharky")
                {
                    // The ship's boat moves from cell 0 to 3 on the first free spin: a chest under it
                    // and one beside it (cell 6).
                    Assert.True(EngineHost.RunUntil(() => server.FreeGamesLeft(server.Users[0]) > 0));
                    int[] chests = SlotScene.LosingReels();
                    chests[3] = 7;
                    server.NextReels = chests;
                }

                for (int spin = 1; spin <= freeSpins; spin++)
                {
                    Assert.True(EngineHost.RunUntil(() => infobox.text == "Free spin " + spin + " of " + freeSpins));
                }
                UILabel banner = SlotScene.Get<UILabel>(decor, "bigWin");
                Assert.True(EngineHost.RunUntil(() => banner.text != string.Empty));
                string total = banner.text;
                Assert.True(EngineHost.RunUntil(() => BalanceShown() == server.Users[0].RealBalance.FormatMoney(false)));

                // The banner showed what the server paid for the spin and its free games: at least
                // the line, the three scatters (2 x 100) or Sharky's ship and island (5 x 100) and
                // two chests (100 each), and, in Book of Ra, the symbol expanded on three reels (5 x 10
                // on each of the ten lines).
                double won = server.Users[0].RealBalance - (1000 - 100);
                Money(won, total);
                Assert.True(won >= 50 + (slot == "sharky" ? 700 : 200) + (slot == "bookofra" ? 500 : 0));
                Assert.Equal(0, server.FreeGamesLeft(server.Users[0]));
                Assert.Equal(server.Users[0].RealBalance, Session.Balance);
            }
        }

        [Fact]
        public void CleopatraFreeGamesWonOnTheLastFreeSpinOpenTheBookAgain()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                List<Component> parts = null;
                SlotController controller = SlotScene.OpenOnline(server, "cleopatra", root => parts = Decor("cleopatra", root));
                var decor = (Cleopatra.ReelsDecor)parts[0];
                UILabel infobox = SlotScene.Get<UILabel>(decor, "infobox");
                server.NextReels = SlotScene.WithScatters(SlotScene.LosingReels(), 13, 13, 13);
                controller.SpinTouch();
                OpenTheBook(decor);

                // The last of the ten free spins brings three books again: the book, then ten more.
                Assert.True(EngineHost.RunUntil(() => server.FreeGamesLeft(server.Users[0]) == 1));
                server.NextReels = SlotScene.WithScatters(SlotScene.LosingReels(), 13, 13, 13);
                OpenTheBook(decor);
                Assert.True(EngineHost.RunUntil(() => infobox.text == "Free spin 11 of 20"));
            }
        }

        /// <summary>
        /// Cleopatra's free game starts once the player has clicked a book twice: the free spins,
        /// then the bonus symbol (each page ends with the book clip's animation event).
        /// </summary>
        private static void OpenTheBook(Cleopatra.ReelsDecor decor)
        {
            var book = SlotScene.Get<Cleopatra.BookAnimationController>(decor, "book");
            var scatter = SlotScene.Get<Cleopatra.WinningIcon[]>(decor, "winningOverlay")[0];
            foreach (string button in new[] { "freeSpinText", "wildText" })
            {
                GameObject text = SlotScene.Get<GameObject>(scatter, button);
                Assert.True(EngineHost.RunUntil(() => text.activeSelf));
                scatter.SendMessage("OnClick");
                book.ShowIconComplete();
            }
        }

        [Fact]
        public void MaxBetAndLinesButtonsSetWhatTheNextSpinStakes()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                server.StartRealBalance = 2000;
                Component decor;
                SlotController controller = MoneyGame(server, out decor);
                UILabel infobox = SlotScene.Get<UILabel>(decor, "infobox");

                // Every line at the level's highest bet (100), and it spins.
                server.NextReels = SlotScene.LosingReels();
                controller.MaxBetTouch();
                Assert.True(EngineHost.RunUntil(() => infobox.text == SlotScene.PlaceYourBet));
                Assert.Equal(1000d.FormatMoney(false), BalanceShown());
                Assert.Equal(1000, server.Users[0].RealBalance);

                // After all ten lines the lines button starts again at one.
                controller.LinesTouch();
                Assert.Equal("1", Text(CommonHelper.SlotMenuInfoBar, "linesLabel"));
                Assert.Equal("100", Text(CommonHelper.SlotMenuInfoBar, "totalBetLabel"));
                server.NextReels = SlotScene.LosingReels();
                controller.SpinTouch();
                Assert.True(EngineHost.RunUntil(() => BalanceShown() == "900"));
                Assert.Equal(900, server.Users[0].RealBalance);
            }
        }

        [Fact]
        public void DollarAccountStakesCentsAndIsPaidOnThem()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                // No bet list from the server: the client's dollar bets, from the default of 0.05.
                server.Currency = "USD";
                server.Bets.Clear();
                server.Levels[0].MinBet = 0.01;
                server.DefaultBet = 0.05;
                Component decor;
                SlotController controller = MoneyGame(server, out decor);
                Assert.Equal("0.50", Text(CommonHelper.SlotMenuInfoBar, "totalBetLabel"));

                // Line 1 pays 5 x 0.05.
                server.NextReels = SlotScene.WinningReels();
                controller.SpinTouch();
                Assert.True(EngineHost.RunUntil(() => BalanceShown() == "999.75"));
                Assert.Equal(999.75, server.Users[0].RealBalance, 6);
            }
        }

        [Fact]
        public void SpinAboveTheBalanceOpensTheBankruptPopupOnlineAndOffline()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                server.StartRealBalance = 50;
                Component decor;
                SlotController controller = MoneyGame(server, out decor);
                HallScene.TopBar();
                EngineHost.PrefabBuilders["Prefabs/Popup/" + Constants.BankruptPopup] = go => go.AddComponent<BankruptPopupController>();

                // Ten lines at 10 are more than the balance of 50: nothing is staked, and the hall is offered.
                controller.SpinTouch();
                Assert.True(PopupManager.IsPopupOpened(Constants.BankruptPopup));
                EngineHost.RunFrames(1);
                Assert.Equal(50, server.Users[0].RealBalance);
                GameObject.Find(Constants.BankruptPopup).GetComponent<BankruptPopupController>().OpenGamehall();
                Assert.True(EngineHost.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == Constants.SettingsGamehallScene));
            }

            // Offline, with 5 left of the demo money, the demo cashier is offered.
            Game.Start(network: false);
            GamePrefs.Add(Constants.OfflineBalance, 5d);
            Splash();
            SlotController offline = SlotScene.OpenOffline("fruit", SlotScene.Masks(GameServer.StandInServer.StandardLines), root => Decor("fruit", root));
            EngineHost.PrefabBuilders["Prefabs/Popup/" + Constants.BankruptPopupDemo] = go => go.AddComponent<BankruptPopupController>();
            offline.SpinTouch();
            Assert.True(PopupManager.IsPopupOpened(Constants.BankruptPopupDemo));
            EngineHost.RunFrames(1);
            GameObject.Find(Constants.BankruptPopupDemo).GetComponent<BankruptPopupController>().OpenDemoCashier();
            Assert.Equal(new[] { false, true }, new[] { Constants.BankruptPopupDemo, Constants.DemoCashierPopup }.Select(PopupManager.IsPopupOpened));
            Assert.Equal(5, Session.Balance);
        }

        [Fact]
        public void FailedFreeSpinIsGivenBackAndPlayedAgain()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                Component decor;
                SlotController controller = MoneyGame(server, out decor);
                UILabel infobox = SlotScene.Get<UILabel>(decor, "infobox");

                // Free games won; the session is gone when the first free spin is asked for.
                server.NextReels = SlotScene.WithScatters(SlotScene.LosingReels(), 10, 10, 10);
                controller.SpinTouch();
                GameObject intro = SlotScene.Get<GameObject>(decor, "centerInfoObject");
                Assert.True(EngineHost.RunUntil(() => intro.activeSelf));
                Action restore = DropSessions(server);
                bool givenBack = false;
                EventMessenger.AddListener(EventMessenger.EVENT_RETURN_FREE_SPIN, () => givenBack = true);
                using (var log = new GameLog())
                {
                    Assert.True(EngineHost.RunUntil(() => givenBack));
                    Assert.Equal(new[] { Constants.ServerError }, log.Toasts);
                }
                Assert.Equal(15, server.FreeGamesLeft(server.Users[0]));

                // The next press plays the same free spin again: still the first of 15.
                restore();
                controller.SpinTouch();
                Assert.True(EngineHost.RunUntil(() => server.FreeGamesLeft(server.Users[0]) == 14));
                Assert.Equal("Free spin 1 of 15", infobox.text);
            }
        }

        [Fact]
        public void OfflineSpinsComeFromTheSpinFilesWithTheBetAndKeepTheBalance()
        {
            Game.Start(network: false);
            Splash();
            List<Component> parts = null;
            SlotController controller = SlotScene.OpenOffline("fruit", SlotScene.Masks(GameServer.StandInServer.StandardLines), root => parts = Decor("fruit", root));
            var spins = 0;
            double won = 0;
            EventMessenger.AddListener(EventMessenger.EVENT_SPIN, () => spins++);
            EventMessenger.AddListener<WMWinInfo>(EventMessenger.EVENT_WIN, win => won += win.amount);

            // Bet 2 a line on ten lines; autoplay runs until a spin file's win (line 1, 5 bets) comes.
            controller.BetTouch();
            Assert.Equal("20", Text(CommonHelper.SlotMenuInfoBar, "totalBetLabel"));
            controller.AutoplayTouch();
            Assert.True(EngineHost.RunUntil(() => won > 0));
            controller.AutoplayTouch();
            double balance = 1000 - 20 * spins + won;
            Assert.True(EngineHost.RunUntil(() => BalanceShown() == balance.FormatMoney(false)));

            Assert.Equal(10, won);
            Assert.True(SlotScene.Framed(parts[0], "overlay", 1, 1, 4, 7));
            Assert.Equal(balance, GamePrefs.GetDouble("OfflineBalance"));
            Assert.Equal(balance, Session.Balance);
        }

        [Fact]
        public void OfflineSpinFileEndingWithANewlineStillSpins()
        {
            // The resources with the spin file of ten lines cut to its losing spin and a newline.
            string resources = EngineHost.ResourcesPath;
            string copy = Game.NewDataFolder();
            foreach (string file in System.IO.Directory.GetFiles(resources, "*", System.IO.SearchOption.AllDirectories))
            {
                string target = System.IO.Path.Combine(copy, System.IO.Path.GetRelativePath(resources, file));
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                System.IO.File.Copy(file, target);
            }
            string spins = System.IO.Path.Combine(copy, "cache", "slot", "fruit-spins-1-10.txt");
            System.IO.File.WriteAllText(spins, System.IO.File.ReadAllText(spins).Split('\n')[0] + "\n");
            EngineHost.ResourcesPath = copy;
            try
            {
                Game.Start(network: false);
                Splash();
                SlotController controller = SlotScene.OpenOffline("fruit", SlotScene.Masks(GameServer.StandInServer.StandardLines), root => Decor("fruit", root));
                var started = 0;
                EventMessenger.AddListener(EventMessenger.EVENT_SPIN, () => started++);

                // A spin that picked the empty last line would stop the autoplay for good.
                controller.AutoplayTouch();
                Assert.True(EngineHost.RunUntil(() => started == 12));
                controller.AutoplayTouch();
            }
            finally
            {
                EngineHost.ResourcesPath = resources;
            }
        }
    }
}
