using System.Collections.Generic;
using System.IO;
using DalveRa;
using UnityEngine;
using Xunit;
using static Security.Tests.Game;

namespace Security.Tests
{
    /// <summary>J10 slot list, J11 download, J12 open a slot, J13 demo cashier.</summary>
    public class HallTests
    {
        [Fact]
        public void SlotListShowsEachSlotsStateAndMovesTheSelection()
        {
            // A device that has Queen of Hearts at an older version, and Money Game.
            string data = HallScene.Device(true, "queenof", "moneygame");
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                Game.StartOnline(server, data);
                SlotsList list = HallScene.Carousel();
                SlotItemActions[] items = HallScene.Fill(list);

                // Item names follow the session's slot ids in the same order, so each index into
                // items below matches a position in the server's slot list.
                Assert.Equal(Session.SlotVariables.Slots.ConvertAll(slot => slot.Id), new List<SlotItemActions>(items).ConvertAll(item => item.name));
                // Fruit is built in, so the first (centred) item can be played at once.
                Assert.Equal(0, list.GetCurrentPosition());
                // Only the centred item shows buttons, and at start that is item 0.
                AssertButtons(items[0], play: true, download: false, update: false);
                Assert.Equal((Color)Constants.White, items[1].Icon.color);
                Assert.Equal((Color)Constants.DisabledSlotGray, items[2].Icon.color);
                Assert.Equal((Color)Constants.DisabledSlotGray, items[3].Icon.color);

                // NextSlot moves the selection by one, and Centre waits until item 1 is centred;
                // item 0 then loses its buttons.
                list.NextSlot();
                HallScene.Centre(list, items, 1);
                AssertButtons(items[0], play: false, download: false, update: false);
                AssertButtons(items[1], play: true, download: false, update: false);

                list.NextSlot();
                HallScene.Centre(list, items, 2);
                // The device data holds queenof, which sits at index 2, so it offers an update
                // rather than a download.
                AssertButtons(items[2], play: false, download: false, update: true);

                // A tap on an item, then a drag that the list centres on another.
                items[3].GetComponent<SlotItemCenterOnClick>().OnClick();
                HallScene.Centre(list, items, 3);
                AssertButtons(items[3], play: false, download: true, update: false);
                // Centring on item 5 through UICenterOnChild stands for a drag that settles there,
                // and item 3 then hides every button.
                list.GridObject.GetComponent<UICenterOnChild>().CenterOn(items[5].transform);
                HallScene.Centre(list, items, 5);
                AssertButtons(items[3], play: false, download: false, update: false);

                // PreviousSlot from item 5 selects item 4, which also offers a download.
                list.PreviousSlot();
                HallScene.Centre(list, items, 4);
                Assert.True(items[4].DownloadButton.activeSelf);
            }
        }

        /// <summary>
        /// Without UICenterOnChild the list moves its panel with a SpringPanel. The test waits for
        /// the spring to switch itself off and then checks that item 1 sits within one unit of the
        /// centre.
        /// </summary>
        [Fact]
        public void CarouselWithoutACentreOnChildSpringsItsPanelToTheChosenItem()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                Game.StartOnline(server);
                SlotsList list = HallScene.Carousel(centreOnChild: false);
                SlotItemActions[] items = HallScene.Fill(list);

                list.NextSlot();
                HallScene.Centre(list, items, 1);
                Assert.True(EngineHost.RunUntil(() => !list.GetComponent<SpringPanel>().enabled));
                Assert.InRange(items[1].transform.position.x, -1f, 1f);
                // The server was started without device data, so Money Game is not on the device
                // and only a download is offered.
                AssertButtons(items[1], play: false, download: true, update: false);
            }
        }

        [Fact]
        public void DownloadSavesTheBundleAndAnUpdateReplacesIt()
        {
            // A device with Queen of Hearts downloaded at an older version.
            string data = HallScene.Device(true, "queenof");
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                Game.StartOnline(server, data);
                SlotsList list = HallScene.Carousel();
                SlotItemActions[] items = HallScene.Fill(list);
                SlotItemActions moneygame = items[1];
                var progress = new List<float>();
                UIProgressBar bar = moneygame.ProgressBar.GetComponent<UIProgressBar>();
                // Each change of the bar's value is recorded. The expected list at the end is 1
                // then 0, so the bar reports full once and is then reset.
                bar.onChange.Add(new EventDelegate(() => progress.Add(UIProgressBar.current.value)));

                moneygame.GetComponent<SlotItemCenterOnClick>().OnClick();
                HallScene.Centre(list, items, 1);
                // The progress bar is visible while the download runs, and its hiding marks the
                // end of the download.
                moneygame.DownloadSlot();
                Assert.True(moneygame.ProgressBar.activeSelf);
                Assert.True(EngineHost.RunUntil(() => !moneygame.ProgressBar.activeSelf));

                Assert.True(Session.IsSlotDownloaded("moneygame"));
                // The saved file must hold the same bytes the server served for the slot.
                Assert.Equal(server.SlotBundles["moneygame"], File.ReadAllBytes(HallScene.BundleFile("moneygame")));
                Assert.Equal(new List<float> { 1f, 0f }, progress);
                AssertButtons(moneygame, play: true, download: false, update: false);
                // The item's collider is enabled again once the download is over.
                Assert.True(moneygame.SlotCollider.enabled);

                SlotItemActions queenof = items[2];
                // The server now serves a new placeholder bundle for queenof, built with version
                // 2, which the update must fetch and write over the old file.
                server.SlotBundles["queenof"] = GameServer.StandInServer.PlaceholderBundle("queenof", 2);
                queenof.GetComponent<SlotItemCenterOnClick>().OnClick();
                HallScene.Centre(list, items, 2);
                queenof.UpdateSlot();
                Assert.True(EngineHost.RunUntil(() => !queenof.ProgressBar.activeSelf));

                Assert.Equal(server.SlotBundles["queenof"], File.ReadAllBytes(HallScene.BundleFile("queenof")));
                // After the update the slot's update flag is cleared and the item shows play
                // buttons only.
                Assert.False(queenof.SlotInfo.UpdateSlot);
                Assert.Equal(1, GamePrefs.GetSlotList().Find(slot => slot.Id == "queenof").Version);
                AssertButtons(queenof, play: true, download: false, update: false);
            }
        }

        [Fact]
        public void FailedDownloadShowsItsErrorAndOffersTheDownloadAgain()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                // With Money Game's bundle removed from the server, its download has nothing to
                // fetch and fails.
                server.SlotBundles.Remove("moneygame");
                Game.StartOnline(server);
                SlotsList list = HallScene.Carousel();
                SlotItemActions[] items = HallScene.Fill(list);
                list.NextSlot();
                HallScene.Centre(list, items, 1);

                // GameLog collects the toasts shown while it is in scope.
                using (var log = new GameLog())
                {
                    items[1].DownloadSlot();
                    Assert.True(EngineHost.RunUntil(() => !items[1].ProgressBar.activeSelf));
                    // Exactly one toast is shown, with the download-failure text.
                    Assert.Equal(new[] { "Не удалось загрузить автомат" }, log.Toasts);
                }
                // A failed download leaves no file and no downloaded mark, and the item offers the
                // download again with its collider enabled.
                Assert.False(Session.IsSlotDownloaded("moneygame"));
                Assert.False(File.Exists(HallScene.BundleFile("moneygame")));
                AssertButtons(items[1], play: false, download: true, update: false);
                Assert.True(items[1].SlotCollider.enabled);
            }
        }

        [Fact]
        public void PlayRealSetsTheModeLoadsTheBetsAndOpensTheSlotFromItsBundle()
        {
            using (var server = new GameServer.StandInServer())
            {
                // A device that downloaded Money Game earlier.
                server.Start(0);
                Game.StartOnline(server, HallScene.Device(false, "moneygame"));
                SlotItemActions[] items = HallScene.Fill(HallScene.Carousel());
                // This prepares the slot menu scene and the "moneygame" object that the open flow
                // is expected to load and reparent, as the asserts below check.
                HallScene.SlotMenu("Slotmenu");
                HallScene.Slot("moneygame");
                bool restored = false;
                System.Action restore = () => restored = true;
                // The restore-state event is only listened to around PlayReal, and the finally
                // block removes the listener even when the wait fails.
                EventMessenger.AddListener(EventMessenger.EVENT_RESTORE_SLOT_STATE, restore);
                try
                {
                    items[1].PlayReal();
                    Assert.True(EngineHost.RunUntil(() => Session.IsSlotMenuLoaded));
                }
                finally
                {
                    EventMessenger.RemoveListener(EventMessenger.EVENT_RESTORE_SLOT_STATE, restore);
                }

                // Playing for real puts the server user in "real" mode with moneygame as its
                // current game, and loads the max bet, default bet and bet list into the session.
                GameServer.ServerUser user = server.Users[0];
                Assert.Equal("real", user.Mode);
                Assert.Equal("moneygame", server.CurrentGame(user));
                Assert.False(Session.IsFun);
                Assert.Equal(server.Levels[0].MaxBet, Session.MaxBet);
                Assert.Equal(server.DefaultBet, Session.RemoteDefaultBet);
                Assert.Equal(new List<double> { 1, 2, 5, 10, 20, 50, 100 }, Session.RemoteBets);
                Assert.Equal("Slotmenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                Assert.Equal("moneygame", Session.Bundle.name);
                GameObject slot = GameObject.Find("moneygame");
                Assert.Equal("SlotMenuGameContainer", slot.transform.parent.name);
                // The slot object must end up under the game container with this scale, and the
                // loader object must be gone.
                Assert.Equal(new Vector3(101, 101, 100), slot.transform.localScale);
                Assert.Null(GameObject.Find("SlotMenuLoader"));
                Assert.True(restored);
            }
        }

        [Fact]
        public void SlotWhoseBundleIsGoneShowsTheErrorAndReturnsToTheHall()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                Game.StartOnline(server, HallScene.Device(false, "moneygame"));
                SlotItemActions[] items = HallScene.Fill(HallScene.Carousel());
                HallScene.SlotMenu("Slotmenu");
                // The bundle file is deleted after the item is filled, so the item still offers
                // play but the open then fails.
                File.Delete(HallScene.BundleFile("moneygame"));

                using (var log = new GameLog())
                {
                    items[1].PlayReal();
                    // The flow reaches the slot menu scene first and then returns to Gamehall with
                    // an error toast.
                    Assert.True(EngineHost.RunUntil(() => Session.IsSlotMenuScene));
                    Assert.True(EngineHost.RunUntil(() => Session.ActiveScene == "Gamehall"));
                    Assert.Equal(new[] { "При открытии автомата произошла ошибка" }, log.Toasts);
                }
                // After the failed open no slot menu is loaded and no bundle is held.
                Assert.False(Session.IsSlotMenuLoaded);
                Assert.Null(Session.Bundle);
            }
        }

        [Fact]
        public void DemoItemOpensTheOfflineSlotWithoutAServer()
        {
            // The demo path needs no server. Its slot object is "fruit-fun", the item's id with a
            // "-fun" suffix, and that name is also saved as the selected slot.
            SlotItemActionsDemo demo = DemoItem("fruit");
            HallScene.SlotMenu("SlotmenuDemo");
            HallScene.Slot("fruit-fun");

            demo.PlayFun();
            Assert.True(EngineHost.RunUntil(() => Session.IsSlotMenuLoaded));

            Assert.Equal("fruit-fun", GamePrefs.GetString("selectedSlot"));
            Assert.Equal("SlotmenuDemo", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal("SlotMenuGameContainer", GameObject.Find("fruit-fun").transform.parent.name);
            // A demo slot opens with no bundle loaded.
            Assert.Null(Session.Bundle);
        }

        [Fact]
        public void DemoItemOfNoKnownSlotOpensNothing()
        {
            SlotItemActionsDemo demo = DemoItem("nosuchslot");

            demo.PlayFun();
            // An unknown slot id gets five frames to act, and the hall scene must still be the
            // active one afterwards.
            EngineHost.RunFrames(5);

            Assert.Equal("GamehallDemo", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void SlotMenuWithoutALoaderContainerStillOpensTheSlot()
        {
            SlotItemActionsDemo demo = DemoItem("fruit");
            // The slot menu is built without its loader container, and the slot must still land
            // under the game container.
            HallScene.SlotMenu("SlotmenuDemo", loaderContainer: false);
            HallScene.Slot("fruit-fun");

            demo.PlayFun();
            Assert.True(EngineHost.RunUntil(() => Session.IsSlotMenuLoaded));
            Assert.Equal("SlotMenuGameContainer", GameObject.Find("fruit-fun").transform.parent.name);
            Assert.Null(GameObject.Find("SlotMenuLoader"));
        }

        [Fact]
        public void PaidDemoPurchaseInAFunSlotAddsTheCoinsOnTheServer()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                Game.StartOnline(server);
                SlotItemActions[] items = HallScene.Fill(HallScene.Carousel());
                HallScene.SlotMenu("Slotmenu");
                HallScene.Slot("fruit");
                // Playing fun from the online hall puts the server user in "fun" mode before the
                // cashier is opened.
                items[0].PlayFun();
                Assert.True(EngineHost.RunUntil(() => Session.IsSlotMenuLoaded));
                GameServer.ServerUser user = server.Users[0];
                Assert.Equal("fun", user.Mode);
                TopBarDemo topBar = HallScene.DemoTopBar();
                DemoCashierController cashier = OpenDemoCashier();

                // The store answers unpaid: the server adds nothing.
                cashier.PerformPurchase("3000");
                Assert.True(EngineHost.RunUntil(() => !PopupManager.IsPopupOpened("SystemPreloader")));
                Assert.Equal(server.StartFunBalance, user.FunBalance);
                Assert.Equal(0, Requests(server, "POST /v2/user/balance/fun.json"));

                // The store now reports this product as paid, so the next purchase of it succeeds.
                Prime31.IAP.PurchaseSucceedsForTest("coinpurchase_3000_coins");
                cashier.PerformPurchase("3000");
                // The paid purchase closes every popup.
                Assert.True(EngineHost.RunUntil(() => !PopupManager.IsOpenedPopupExist()));

                // The 3000 coins reach the server's fun balance, and that value is copied into the
                // session balance, the temp balance and the top bar label.
                Assert.Equal(server.StartFunBalance + 3000, user.FunBalance);
                Assert.Equal(user.FunBalance, Session.Balance);
                Assert.Equal(user.FunBalance, Session.TempUserBalance);
                Assert.Equal(StringUtil.FormatMoney(user.FunBalance, false), topBar.BalanceLabel.text);
            }
        }

        [Fact]
        public void OfflineDemoCashierAddsOnlyPaidCoinsToTheLocalBalance()
        {
            Game.Start(network: false);
            Splash();
            HallScene.Popups();
            TopBarDemo topBar = HallScene.DemoTopBar();
            DemoCashierController cashier = OpenDemoCashier();
            double start = Session.Balance;

            // The store answers unpaid: nothing is added and the cashier stays open.
            cashier.PerformPurchase("1000");
            Assert.True(EngineHost.RunUntil(() => !PopupManager.IsPopupOpened("SystemPreloader")));
            // An amount of "1000" becomes the store product "coinpurchase_1000_coins", and the
            // unpaid answer leaves the balance unchanged and the cashier open.
            Assert.Equal(new[] { "coinpurchase_1000_coins" }, Prime31.IAP.Purchases);
            Assert.Equal(start, Session.Balance);
            Assert.True(PopupManager.IsPopupOpened("DemoCashier"));

            Prime31.IAP.PurchaseSucceedsForTest("coinpurchase_1000_coins");
            cashier.PerformPurchase("1000");
            Assert.True(EngineHost.RunUntil(() => !PopupManager.IsOpenedPopupExist()));
            Assert.Equal(start + 1000, Session.Balance);
            // Offline, the new balance is also stored under the "OfflineBalance" pref.
            Assert.Equal(start + 1000, GamePrefs.GetDouble("OfflineBalance", 0));
            Assert.Equal(StringUtil.FormatMoney(start + 1000, false), topBar.BalanceLabel.text);
        }

        // The demo hall after an offline start, with one started item for slotId.
        private static SlotItemActionsDemo DemoItem(string slotId)
        {
            // Starting offline must land in GamehallDemo, the scene the demo item needs.
            Game.Start(network: false);
            Assert.Equal("GamehallDemo", Splash());
            HallScene.Popups();
            var item = new GameObject(slotId);
            // The object stays inactive while components are added, so SlotId is set before Unity
            // runs the demo component's Awake and OnEnable on activation.
            item.SetActive(false);
            item.AddComponent<SlotItemCenterOnClick>();
            var demo = item.AddComponent<SlotItemActionsDemo>();
            demo.SlotId = slotId;
            item.SetActive(true);
            // One frame lets the new components run their Start before the test calls them.
            EngineHost.RunFrames(1);
            return demo;
        }

        // The demo cashier popup, opened as the bankrupt popup's button opens it.
        private static DemoCashierController OpenDemoCashier()
        {
            // The cashier is opened directly through PopupManager and found by its object name.
            PopupManager.Open("DemoCashier");
            return GameObject.Find("DemoCashier").GetComponent<DemoCashierController>();
        }

        /// <summary>
        /// The play and demo buttons are expected to share one state, so both are checked against
        /// the same flag.
        /// </summary>
        private static void AssertButtons(SlotItemActions item, bool play, bool download, bool update)
        {
            Assert.Equal(play, item.PlayButton.activeSelf);
            Assert.Equal(play, item.DemoButton.activeSelf);
            Assert.Equal(download, item.DownloadButton.activeSelf);
            Assert.Equal(update, item.UpdateButton.activeSelf);
        }
    }
}
