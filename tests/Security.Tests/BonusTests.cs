/*
 * Plays each slot's bonus games end to end against a StandInServer. Open builds the slot scene
 * online and lets each test put that slot's bonus objects into a tagged, hidden container:
 * components are added, child objects are made, and private fields are set through SlotScene.Set
 * and read through SlotScene.Get. SpinToBonus scripts a losing spin that brings the bonus. Before
 * each pick the test queues that step's outcome in server.NextBonusSteps, then calls the handler a
 * touch would call, waiting first until the game takes input again. Since the Animator takes no
 * clips, the tests call the animation-complete methods themselves. AssertPaid ends each run: the
 * spin costs 100 and starts from the balance given.
 */
using System;
using System.Linq;
using System.Reflection;
using DalveRa;
using UnityEngine;
using Xunit;
using static Security.Tests.Build;
using static Security.Tests.Game;
using static Security.Tests.SlotScene;

namespace Security.Tests
{
    /// <summary>
    /// J24-J28 the bonus games that a spin brings, each from the spin to the reels again with its
    /// win in the info bar and the balance; J29 the test scene's fun request. The bonus games are
    /// in the slot's scene under the object tagged BonusGameContainer (hidden until a bonus game
    /// starts); a clip's animation event is called by the test, as the engine would.
    /// </summary>
    public class BonusTests
    {
        /// <summary>
        /// Opens the slot online with its usual decor, the bonus keywords it has, and its bonus
        /// games built by bonus into the hidden container.
        /// </summary>
        private static SlotController Open(GameServer.StandInServer server, string slot, string[] keywords, Action<GameObject> bonus)
        {
            // The lambda builds the scene root before the slot opens. Every bonus object the tests
            // use hangs off this root.
            return SlotScene.OpenOnline(server, slot, root =>
            {
                SlotScene.Set(SlotScene.Add<ReelsDecor>(root), "scatter", 10);
                // Only these four slots get an info box; island and fruit open without one.
                switch (slot)
                {
                    case "alcatraz": SlotScene.Add<Alcatraz.InfoBoxMain>(root); break;
                    case "pirate": SlotScene.Add<Pirate.InfoBoxMain>(root); break;
                    case "sweetlife": SlotScene.Add<SweetLife.InfoBoxMain>(root); break;
                    case "gnome": SlotScene.Add<GnomeInfoBoxMain>(root); break;
                }
                // Each keyword becomes a BonusGameData that has only its Keyword set.
                root.GetComponent<CurrentSlotInfo>().bonusGames = keywords.Select(k => new BonusGameData { Keyword = k }).ToArray();
                GameObject container = Child(root, "BonusGameContainer");
                container.tag = "BonusGameContainer";
                // Hidden from the start, so its activeSelf turning true is the sign, read in
                // SpinToBonus, that a bonus game began.
                container.SetActive(false);
                // Runs last, after the container is tagged and hidden, so the test's parts are
                // built under an inactive parent.
                bonus(container);
            });
        }

        /// <summary>
        /// A losing spin with this symbol on three more cells (and on the more cells given); runs
        /// until its bonus game shows and its parts have started (a frame later).
        /// </summary>
        private static GameObject SpinToBonus(GameServer.StandInServer server, SlotController controller, int symbol, params int[] more)
        {
            // The true argument includes inactive children, which is needed because the container
            // is hidden. Single throws unless exactly one object carries the tag.
            GameObject container = controller.GetComponentsInChildren<Transform>(true).Single(t => t.gameObject.tag == "BonusGameContainer").gameObject;
            // The symbol lands on three cells of an otherwise losing board. The extra cells given
            // are then overwritten with it as indices into the same reel array, as SweetLife does
            // with cells 2 and 14.
            server.NextReels = SlotScene.WithScatters(SlotScene.LosingReels(), symbol, symbol, symbol);
            foreach (int cell in more)
            {
                server.NextReels[cell] = symbol;
            }
            controller.SpinTouch();
            Assert.True(EngineHost.RunUntil(() => container.activeSelf));
            // Two more frames, so the bonus parts shown with the container have run their start
            // code before the test picks.
            EngineHost.RunFrames(2);
            return container;
        }

        /// <summary>
        /// The bonus game ends back at the reels: the round's win (the bonus wins, the spin having
        /// lost) in the info bar and in the balance, as the server paid it.
        /// </summary>
        private static void AssertPaid(GameServer.StandInServer server, GameObject container, double balanceBefore)
        {
            GameServer.ServerUser user = server.Users[0];
            // Waits for both the container to close and the balance label to show the server's
            // balance, since the label can update after the bonus hides.
            Assert.True(EngineHost.RunUntil(() => !container.activeSelf && BalanceShown() == user.RealBalance.FormatMoney(false)));
            double won = GameState.CurrentGame.TotalWinScore;
            Assert.True(won > 0);
            // Worked example: a balance of 1000, a spin at 100 and a bonus win of 250 must leave
            // 1150 on the server.
            Assert.Equal(balanceBefore - 100 + won, user.RealBalance);
            Assert.Equal(user.RealBalance, Session.Balance);
            Assert.Equal(won, CommonHelper.SlotMenuInfoBar.Win);
            // The server no longer counts the user as inside a bonus game, so the next spin starts
            // clean.
            Assert.False(server.InBonusGame(user));
        }

        private static T[] Children<T>(GameObject parent, string name, int count, Func<GameObject, T> make)
        {
            // Children are named name0, name1 and so on, in the order the returned array holds
            // them.
            return Enumerable.Range(0, count).Select(i => make(Child(parent, name + i))).ToArray();
        }

        /// <summary>
        /// Count-ups chained one after another (the first starts them), each lasting half a second.
        /// </summary>
        private static void Chain(BonusWinAnimation[] animations)
        {
            for (int i = 0; i < animations.Length; i++)
            {
                // The first animation gets no predecessor, and each later one gets the animation
                // before it in the array.
                SlotScene.Set(animations[i], "prev", i == 0 ? null : animations[i - 1]);
                SlotScene.Set(animations[i], "animationTime", 0.5f);
            }
        }

        private static bool Flag(object component, string field)
        {
            // Reads a private bool by reflection. The tests use it to wait on the game's
            // input-blocking flags.
            return SlotScene.Get<bool>(component, field);
        }

        [Fact]
        public void PirateBarrelsAndChestsPayTheirGems()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                Pirate.BarrelsBonusController barrels = null;
                Pirate.ChestBonusController chests = null;
                SlotController controller = Open(server, "pirate", new[] { "superbarrel", "superchest" }, container =>
                {
                    // The changer is what shows one of the two games. It lists them as BonusRoot
                    // entries, built below.
                    var changer = container.AddComponent<Pirate.BonusChanger>();
                    barrels = SlotScene.Add<Pirate.BarrelsBonusController>(container);
                    var barrelRow = SlotScene.Get<Pirate.Barrels>(barrels, "barrels").gameObject;
                    // Five barrels, each needing an Animator; the returned array is not kept.
                    Children(barrelRow, "Barrel", 5, go => go.AddComponent<Animator>());
                    Chain(SlotScene.Get<BonusWinAnimation[]>(barrels, "winAnimations"));
                    chests = SlotScene.Add<Pirate.ChestBonusController>(container);
                    foreach (Animator chest in SlotScene.Get<Animator[]>(chests, "chests"))
                    {
                        // Each chest gets a Points child with a label that the test later reads
                        // for the coefficient, plus its own count-up.
                        Child(chest.gameObject, "Points").AddComponent<UILabel>();
                        chest.gameObject.AddComponent<BonusWinAnimation>();
                    }
                    Chain(SlotScene.Get<Animator[]>(chests, "chests").Select(c => c.GetComponent<BonusWinAnimation>()).ToArray());
                    // BonusRoot is a private nested type, so the array and its entries are made by
                    // reflection. Their public fields bonusRoot and bonusName pair each game
                    // object with its keyword.
                    Type rootType = typeof(Pirate.BonusChanger).GetNestedType("BonusRoot", BindingFlags.NonPublic);
                    Array roots = Array.CreateInstance(rootType, 2);
                    string[] names = { "superbarrel", "superchest" };
                    GameObject[] games = { barrels.gameObject, chests.gameObject };
                    for (int i = 0; i < 2; i++)
                    {
                        object root = Activator.CreateInstance(rootType);
                        rootType.GetField("bonusRoot").SetValue(root, games[i]);
                        rootType.GetField("bonusName").SetValue(root, names[i]);
                        roots.SetValue(root, i);
                        // Both games start hidden, so the one that appears after a spin shows
                        // which keyword the changer chose.
                        games[i].SetActive(false);
                    }
                    SlotScene.Set(changer, "bonuses", roots);
                });

                // Nines bring the barrels with two lives, where an empty barrel costs a life: a gem,
                // an empty barrel, a gem, and the last empty barrel.
                server.BonusGames["pirate"][0].LossEnds = false;
                GameObject bonus = SpinToBonus(server, controller, 9);
                // The barrels show and the chests stay hidden.
                Assert.True(barrels.gameObject.activeSelf);
                Assert.False(chests.gameObject.activeSelf);
                Animator dice = SlotScene.Get<Animator>(barrels, "rightDice");
                using (var log = new GameLog())
                {
                    foreach (bool win in new[] { true, false, true, false })
                    {
                        // The outcome is queued before the pick, so the server's answer to that
                        // pick uses it.
                        server.NextBonusSteps.Enqueue(win);
                        // A pick made while input is blocked would be ignored, so each pick waits
                        // for the flag to clear.
                        Assert.True(EngineHost.RunUntil(() => !Flag(barrels, "inputBlocked")));
                        // The pick goes through the right dice's Animator, as the game's own
                        // handler passes it.
                        barrels.SendRequest(dice);
                    }
                    // The gems count up into the info bar before the bonus game ends.
                    Assert.True(EngineHost.RunUntil(() => CommonHelper.SlotMenuInfoBar.Win == GameState.CurrentGame.TotalWinScore && Flag(barrels, "winScoreAnimationPlaying")));
                    // The log is checked so that an exception swallowed during the steps still
                    // fails the test.
                    Assert.DoesNotContain("Exception", log.Text);
                }
                // The count-up has finished, yet the bonus game is still shown; AssertPaid then
                // waits for it to close.
                Assert.True(bonus.activeSelf);
                // The first round starts from the opening balance of 1000.
                AssertPaid(server, bonus, 1000);

                // Three 10s bring three chests: the first holds a prize, the second is empty.
                double balance = server.Users[0].RealBalance;
                SpinToBonus(server, controller, 10);
                // The three 10s bring the chest game this time.
                Assert.True(chests.gameObject.activeSelf);
                Animator[] chestAnimators = SlotScene.Get<Animator[]>(chests, "chests");
                // All three chests are shown.
                Assert.Equal(3, chestAnimators.Count(c => c.gameObject.activeSelf));
                server.NextBonusSteps.Enqueue(true);
                // The first chest is queued to win. Once the chests take input again, its Points
                // label shows the step's coefficient.
                chests.Open(chestAnimators[0]);
                Assert.True(EngineHost.RunUntil(() => !Flag(chests, "allChestBlocked")));
                Assert.Equal(GameState.BonusGame.Coef.ToString(), chestAnimators[0].GetComponentInChildren<UILabel>().text);
                // A losing second chest ends the chest game, and the count-up brings the info bar
                // to the round's total.
                server.NextBonusSteps.Enqueue(false);
                chests.Open(chestAnimators[1]);
                Assert.True(EngineHost.RunUntil(() => CommonHelper.SlotMenuInfoBar.Win == GameState.CurrentGame.TotalWinScore && bonus.activeSelf));
                // This round starts from the balance left by the barrels round.
                AssertPaid(server, bonus, balance);
            }
        }

        [Fact]
        public void AlcatrazDigsThroughTheBarriersThenBuildsTheRaft()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                Alcatraz.BonusController bonus = null;
                SlotController controller = Open(server, "alcatraz", new[] { "supergame" }, container =>
                {
                    // The raft takes four sprites loaded from raft/0 to raft/3. There are three
                    // raft details, each with its own Animator and a left and right object.
                    bonus = SlotScene.Add<Alcatraz.BonusController>(container);
                    SlotScene.Set(bonus, "raft", Enumerable.Range(0, 4).Select(i => Resources.Load<Sprite>("raft/" + i)).ToList());
                    var details = Enumerable.Range(0, 3).Select(i => new Alcatraz.BonusController.RaftDetail
                    {
                        RootAnimator = Child(bonus.gameObject, "Detail" + i).AddComponent<Animator>(),
                        LeftObject = Child(bonus.gameObject, "Left" + i),
                        RightObject = Child(bonus.gameObject, "Right" + i),
                        prefix = string.Empty
                    }).ToList();
                    // The details list replaces the controller's own list through reflection.
                    SlotScene.Set(bonus, "details", details);
                });

                // A win, a blocked tunnel (the shovel's life is spent), two wins: the raft comes.
                GameObject container = SpinToBonus(server, controller, 9);
                // The first rock's collider is turned back on whenever the dig takes another pick,
                // so the loop waits on it.
                Collider rock = SlotScene.Get<System.Collections.Generic.List<Collider>>(bonus, "rocksColliders")[0];
                GameObject shovel = SlotScene.Get<GameObject>(bonus, "shovel");
                Assert.True(shovel.activeSelf);
                foreach (bool win in new[] { true, false, true, true })
                {
                    server.NextBonusSteps.Enqueue(win);
                    Assert.True(EngineHost.RunUntil(() => rock.enabled));
                    // Rock3 is the handler of a rock touch; the queued outcome decides whether
                    // this dig wins.
                    bonus.Rock3();
                }
                GameObject raft = SlotScene.Get<GameObject>(bonus, "superBonusContainer");
                Assert.True(EngineHost.RunUntil(() => raft.activeSelf));
                // With the raft game shown, the shovel is gone.
                Assert.False(shovel.activeSelf);
                // The dig's win is counted into the info bar, one bet at a time.
                Assert.Equal(GameState.CurrentGame.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win);

                // Three right parts finish the raft.
                Collider left = SlotScene.Get<Collider>(bonus, "leftCollider");
                foreach (bool win in new[] { true, true, true })
                {
                    server.NextBonusSteps.Enqueue(win);
                    // The left collider coming back on means the raft game takes another pick.
                    Assert.True(EngineHost.RunUntil(() => left.enabled));
                    // Every pick is the left part, and all three are queued to win.
                    bonus.SuperBonusChoiceLeft();
                }
                Assert.True(EngineHost.RunUntil(() => CommonHelper.SlotMenuInfoBar.Win == GameState.CurrentGame.TotalWinScore && container.activeSelf));
                // Both stages are paid in one round from 1000.
                AssertPaid(server, container, 1000);
            }
        }

        [Fact]
        public void SweetLifeHivesOpenTheDoors()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                SweetLife.SafeController safe = null;
                SweetLife.DoorController doors = null;
                SweetLife.SafeBeehive[] hives = null;
                SlotController controller = Open(server, "sweetlife", new[] { "supergame" }, container =>
                {
                    safe = SlotScene.Add<SweetLife.SafeController>(container);
                    doors = SlotScene.Add<SweetLife.DoorController>(container);
                    foreach (Component part in new Component[] { safe, doors })
                    {
                        // Each controller gets both roots. The field names differ in case between
                        // the two classes, so each name is chosen per part.
                        SlotScene.Set(part, part == safe ? "SafeRoot" : "safeRoot", safe.gameObject);
                        SlotScene.Set(part, part == safe ? "DoorRoot" : "doorRoot", doors.gameObject);
                    }
                    // The doors stay hidden until the hive stage ends.
                    doors.gameObject.SetActive(false);
                    hives = Children(safe.gameObject, "Hive", 5, go =>
                    {
                        go.AddComponent<Animator>();
                        var hive = go.AddComponent<SweetLife.SafeBeehive>();
                        SlotScene.Fill(hive);
                        return hive;
                    });
                    for (int i = 0; i < hives.Length; i++)
                    {
                        // Each hive's index field matches its place in the array and its name,
                        // Hive0 to Hive4.
                        SlotScene.Set(hives[i], "index", i);
                    }
                    // Each hive's count-up is chained after the previous hive's. The doors' single
                    // count-up is chained alone, so it has no predecessor.
                    Chain(hives.Select(h => SlotScene.Get<BonusWinAnimation>(h, "scoreAnimation")).ToArray());
                    Chain(new[] { SlotScene.Get<BonusWinAnimation>(doors, "winScore") });
                });

                // Six nines give four lives. A hive with bees (a life spent), one with honey, two
                // more with bees, and the last hive with honey: the doors.
                GameObject container = SpinToBonus(server, controller, 9, 2, 14);
                // A false is a hive with bees, a true a hive with honey; picks go to the hives in
                // order.
                bool[] picks = { false, true, false, false, true };
                for (int i = 0; i < picks.Length; i++)
                {
                    server.NextBonusSteps.Enqueue(picks[i]);
                    // Each pick waits for blockedUI to clear; a pick while it is set would be
                    // ignored.
                    Assert.True(EngineHost.RunUntil(() => !Flag(safe, "blockedUI")));
                    safe.OnTouch(hives[i]);
                }
                // The hives take no pick while the doors load.
                EngineHost.RunFrames(60);
                // Sixty frames after the last pick, the hives are still blocked.
                Assert.True(Flag(safe, "blockedUI"));
                Assert.True(EngineHost.RunUntil(() => doors.gameObject.activeSelf));
                // The doors replace the safe.
                Assert.False(safe.gameObject.activeSelf);
                // The honey was counted into the info bar.
                Assert.Equal(GameState.CurrentGame.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win);

                server.NextBonusSteps.Enqueue(true);
                // One winning door pick ends the game.
                doors.LeftTouch();
                Assert.True(EngineHost.RunUntil(() => CommonHelper.SlotMenuInfoBar.Win == GameState.CurrentGame.TotalWinScore && container.activeSelf));
                AssertPaid(server, container, 1000);
                // The safe is shown again for the next bonus, while the round's container closes.
                Assert.True(safe.gameObject.activeSelf);
            }
        }

        [Fact]
        public void GnomeWagonsLeadToTheSuperChest()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                GnomeBonusLever[] levers = null;
                GnomeBonusWagon[] wagons = null;
                GnomeSuperGameController super = null;
                GnomeSuperAnimator gnome = null;
                GnomeSuperChest[] chests = null;
                SlotController controller = Open(server, "gnome", new[] { "supergame" }, container =>
                {
                    // The bonus controller and its sounds sit on the container itself.
                    container.AddComponent<GnomeBonusGameController>();
                    container.AddComponent<GnomeSoundsSuper>();
                    levers = Children(Child(container, "Levers"), "Lever", 5, go =>
                    {
                        go.AddComponent<Animator>();
                        go.AddComponent<BoxCollider>();
                        // Each lever has an Animator and a collider. The test waits on that
                        // collider being enabled before pulling.
                        return go.AddComponent<GnomeBonusLever>();
                    });
                    wagons = Children(Child(container, "Wagons"), "Wagon", 5, go =>
                    {
                        go.AddComponent<Animator>();
                        Child(go, "Coef").AddComponent<UILabel>();
                        return go.AddComponent<GnomeBonusWagon>();
                    });
                    for (int i = 0; i < 5; i++)
                    {
                        // Lever i and wagon i share the name i + 1, from "1" to "5".
                        levers[i].name = wagons[i].name = (i + 1).ToString();
                    }
                    super = SlotScene.Add<GnomeSuperGameController>(container);
                    // The super game's container is read from the controller that SlotScene.Add
                    // just created.
                    GameObject game = super.gameContainer;
                    gnome = SlotScene.Add<GnomeSuperAnimator>(game);
                    gnome.gameObject.AddComponent<Animator>();
                    chests = Children(Child(game, "Chests"), "Chest", 3, go =>
                    {
                        go.AddComponent<Animator>();
                        go.AddComponent<BoxCollider>();
                        return go.AddComponent<GnomeSuperChest>();
                    });
                    for (int i = 0; i < chests.Length; i++)
                    {
                        // Each chest's id is its place in the array, so chests[1] is the middle
                        // one.
                        chests[i].chestId = i;
                    }
                });

                // Gems, slime under the umbrella (a life spent), two gems: the super chest game.
                GameObject container = SpinToBonus(server, controller, 9);
                bool[] pulls = { true, false, true, true };
                for (int i = 0; i < pulls.Length; i++)
                {
                    server.NextBonusSteps.Enqueue(pulls[i]);
                    Collider lever = levers[i].GetComponent<Collider>();
                    Assert.True(EngineHost.RunUntil(() => lever.enabled));
                    // Pulling lever i sends one bonus step, answered with the outcome just queued.
                    levers[i].OnSwitch();
                    Animator wagon = wagons[i].GetComponent<Animator>();
                    // The wagon's Animator gets DropGem or DropSlime set. The test then calls the
                    // matching completion method, as that clip's event would.
                    Assert.True(EngineHost.RunUntil(() => wagon.GetBool(pulls[i] ? "DropGem" : "DropSlime")));
                    if (pulls[i])
                    {
                        wagons[i].GemAnimationComplete();
                        // After a gem, the wagon's Coef label shows this step's coefficient.
                        Assert.Equal(GameState.BonusGame.Coef.ToString(), wagons[i].GetComponentInChildren<UILabel>().text);
                    }
                    else
                    {
                        // The slime is caught by the umbrella, which costs a life without ending
                        // the game.
                        wagons[i].SlimeProtectedAnimationComplete();
                    }
                }
                Assert.True(EngineHost.RunUntil(() => super.gameContainer.activeSelf));
                Assert.Equal(GameState.CurrentGame.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win);
                // One more frame, so the super game's parts have started before a chest is picked.
                EngineHost.RunFrames(1);

                // The gnome opens the middle chest with his key: a prize, counted up.
                server.NextBonusSteps.Enqueue(true);
                chests[1].OnOpen();
                // Opening the chest sets KeyOpen on the gnome first. The chest's own Win bool
                // follows only after the key clip's completion is called.
                Assert.True(EngineHost.RunUntil(() => gnome.GetComponent<Animator>().GetBool("KeyOpen")));
                gnome.KeyAnimationComplete();
                Assert.True(EngineHost.RunUntil(() => chests[1].GetComponent<Animator>().GetBool("Win")));
                chests[1].OpenAnimationComplete();
                Assert.True(EngineHost.RunUntil(() => CommonHelper.SlotMenuInfoBar.Win == GameState.CurrentGame.TotalWinScore && container.activeSelf));
                // The whole super game is paid in one round from 1000.
                AssertPaid(server, container, 1000);
            }
        }

        /// <summary>
        /// Island's bonus games as its scene holds them: the bonus games' controller showing the
        /// game of the keyword (a safe game for "selectbox", the door game that the pick-a-line game
        /// asks for "supergame"); three lines and the man. The safe game's result is taken as its
        /// scene script would (none is in src/): noted, then back to the reels.
        /// </summary>
        private static void IslandBonus(GameObject container, Action<Island.BonusGameLine[], IslandParts> built)
        {
            // The controller's superGames array lists the safe game for "selectbox" and the island
            // game for "supergame", set below.
            var games = container.AddComponent<MainBonusController>();
            GameObject island = Child(container, "SuperGame");
            var game = island.AddComponent<BonusGameBase>();
            game.keyName = "supergame";
            // Both games get an empty collider array.
            SlotScene.Set(game, "colliders", new Collider[0]);
            island.AddComponent<DoorGame>();
            island.AddComponent<Island.BonusGameSwitcher>();
            GameObject safe = Child(container, "SafeGame");
            var safeGame = safe.AddComponent<BonusGameBase>();
            safeGame.keyName = "selectbox";
            SlotScene.Set(safeGame, "colliders", new Collider[0]);
            var box = safe.AddComponent<SafeGame>();
            var results = new System.Collections.Generic.List<string>();
            Action<string> end = result =>
            {
                results.Add(result);
                CommonHelper.SlotController.BonusGameEnded();
            };
            // Each way the safe game can end is recorded, then handed back to the slot controller.
            box.EventWin += coef => end("win " + coef);
            box.EventFail += () => end("fail");
            box.EventError += () => end("error");
            SlotScene.Set(games, "superGames", new[] { safeGame, game });
            GameObject lines = Child(island, "Lines");
            lines.AddComponent<Island.SuperBonusGame>();
            Island.BonusGameLine[] picks = Children(lines, "Line", 3, go =>
            {
                go.AddComponent<BoxCollider>();
                return go.AddComponent<Island.BonusGameLine>();
            });
            for (int i = 0; i < picks.Length; i++)
            {
                // Line ids run from 1 to 3, one more than their place in the array.
                SlotScene.Set(picks[i], "id", i + 1);
            }
            GameObject man = Child(lines, "Man");
            man.AddComponent<SpriteRenderer>();
            man.AddComponent<SpriteAnimator>();
            var animator = man.AddComponent<Island.SBGManAnimator>();
            SlotScene.Fill(animator);
            foreach (string part in new[] { "FailPart01Animation", "FailPart02Animation", "FailPart03Animation", "FailPart04Animation", "WinPart01Animation", "WinPart02Animation" })
            {
                // Every man animation is a sequence of three sprites loaded as man/ plus the
                // animation name plus 0 to 2.
                SlotScene.Set(animator, part, new AnimationSequence { Sprites = Enumerable.Range(0, 3).Select(i => Resources.Load<Sprite>("man/" + part + i)).ToList() });
            }
            // A single idle action, so the idle wait in the tests always plays this one.
            animator.IdleActionAnimations.Add(new AnimationSequence { Sprites = Enumerable.Range(0, 3).Select(i => Resources.Load<Sprite>("man/Idle" + i)).ToList() });
            man.AddComponent<Island.SBGSounds>();
            // The built parts go out through the callback, since Open only gives the test the slot
            // controller.
            built(picks, new IslandParts { Man = animator, Game = island, Other = safe, Safe = box, SafeResults = results });
        }

        private class IslandParts
        {
            public Island.SBGManAnimator Man;
            public GameObject Game;
            public GameObject Other;
            public SafeGame Safe;
            public System.Collections.Generic.List<string> SafeResults;
        }

        private static SlotController OpenIsland(GameServer.StandInServer server, out Island.BonusGameLine[] lines, out IslandParts parts)
        {
            Island.BonusGameLine[] built = null;
            IslandParts builtParts = null;
            // Out parameters cannot be set inside the lambda, so the built parts are caught in
            // locals. They are read after Open returns, which needs the build to have run during
            // Open, or lines would be null.
            SlotController controller = Open(server, "island", new[] { "supergame", "selectbox" }, container => IslandBonus(container, (l, p) =>
            {
                built = l;
                builtParts = p;
            }));
            lines = built;
            parts = builtParts;
            return controller;
        }

        [Fact]
        public void IslandLinePickedThroughTheBonusGamesController()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                Island.BonusGameLine[] lines;
                IslandParts parts;
                SlotController controller = OpenIsland(server, out lines, out parts);

                GameObject container = SpinToBonus(server, controller, 9);
                // The nines bring the island game and leave the safe game hidden.
                Assert.True(parts.Game.activeSelf);
                Assert.False(parts.Other.activeSelf);
                server.NextBonusSteps.Enqueue(true);
                // The click is sent as a message, the way a UI click reaches a script's OnClick.
                lines[1].SendMessage("OnClick");
                // The man eats the meat on the winning line, then the reels come back.
                GameObject meat = parts.Man.Meat;
                Assert.True(EngineHost.RunUntil(() => !meat.activeSelf));
                // After the pick, every line's collider stays off, so no second pick can be made.
                Assert.All(lines, line => Assert.False(line.GetComponent<Collider>().enabled));
                // The first round is paid from the opening balance of 1000.
                AssertPaid(server, container, 1000);

                // Shown again, the game waits for a pick while the man idles (an idle action ends).
                double balance = server.Users[0].RealBalance;
                SpinToBonus(server, controller, 9);
                EngineHost.RunFrames(220);
                Assert.True(container.activeSelf);
                server.NextBonusSteps.Enqueue(true);
                // The second round is paid from the balance the first one left.
                lines[0].SendMessage("OnClick");
                AssertPaid(server, container, balance);

                // Three 10s bring the safe game instead: its one pick wins the coefficient.
                balance = server.Users[0].RealBalance;
                SpinToBonus(server, controller, 10);
                // The 10s choose the safe game this time.
                Assert.True(parts.Other.activeSelf);
                Assert.False(parts.Game.activeSelf);
                server.NextBonusSteps.Enqueue(true);
                // The safe game's single pick.
                parts.Safe.Select();
                AssertPaid(server, container, balance);
                // The coefficient is the round's win over the 100 bet: a win of 300 records "win
                // 3".
                Assert.Equal(new[] { "win " + GameState.CurrentGame.TotalWinScore / 100 }, parts.SafeResults);
            }
        }

        [Fact]
        public void KeyOpensTheVaultAndItsDoorPays()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                Door door = null;
                Door2 vault = null;
                SlotController controller = Open(server, "fruit", new[] { "selectkey" }, container =>
                {
                    door = SlotScene.Add<Door>(container);
                    // The vault door is read from the door's Bonus3 field and hidden until the
                    // door game passes to it.
                    vault = SlotScene.Get<Door2>(door, "Bonus3");
                    vault.gameObject.SetActive(false);
                });

                GameObject container = SpinToBonus(server, controller, 9);
                server.NextBonusSteps.Enqueue(true);
                // The key is chosen by passing the object that holds Key2Collider, as its touch
                // would.
                door.SetKey(SlotScene.Get<Collider>(door, "Key2Collider").gameObject);
                GameObject winEnd = SlotScene.Get<GameObject>(door, "WinEnd");
                Assert.True(EngineHost.RunUntil(() => winEnd.activeSelf));
                // The medal shows the key's coefficient; its prize is in the win shown at the end.
                Assert.Equal(GameState.BonusGame.Coef.ToString(), SlotScene.Get<UILabel>(door, "coef").text);
                // The door's end panel shows the round's total win as it stands after the key.
                Assert.Equal(GameState.CurrentGame.TotalWinScore.ToString(), SlotScene.Get<UILabel>(door, "WinWinLabel").text);

                // StartDoor2 shows the vault at once, with no frames run.
                door.StartDoor2();
                Assert.True(vault.gameObject.activeSelf);
                server.NextBonusSteps.Enqueue(true);
                // The vault door's own pick is queued to win.
                vault.SetDoor();
                GameObject vaultWin = SlotScene.Get<GameObject>(vault, "WinEnd");
                Assert.True(EngineHost.RunUntil(() => vaultWin.activeSelf));
                // The info bar already holds the round's total when the vault's end panel shows.
                Assert.Equal(GameState.CurrentGame.TotalWinScore, CommonHelper.SlotMenuInfoBar.Win);
                // Ending closes the vault, and the round is then paid from 1000.
                vault.Ending();
                AssertPaid(server, container, 1000);
                Assert.True(door.gameObject.activeSelf);
                // The door game is left shown for the next bonus and the vault hidden.
                Assert.False(vault.gameObject.activeSelf);
            }
        }

        [Fact]
        public void BlinkerShownAtSceneLoadBlinks()
        {
            // A blinker in the scene as it loads, at time 0, toggles every half second.
            Game.Start();
            var blinker = new GameObject("Blinker").AddComponent<GameObjectsBlinker>();
            // blinkShow is read after Fill. The test only relies on that object toggling.
            SlotScene.Fill(blinker);
            GameObject shown = SlotScene.Get<GameObject>(blinker, "blinkShow");
            EngineHost.RunFrames(1);
            // One frame in, the object is still shown.
            Assert.True(shown.activeSelf);
            EngineHost.RunFrames(11);
            // Twelve frames in, the object has been hidden.
            Assert.False(shown.activeSelf);
        }

        [Fact]
        public void FailedBonusRequestReturnsToTheReels()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                Island.BonusGameLine[] lines;
                IslandParts parts;
                SlotController controller = OpenIsland(server, out lines, out parts);

                GameObject container = SpinToBonus(server, controller, 9);
                // The session is gone when the line is picked: the request fails.
                Action restore = DropSessions(server);
                lines[0].SendMessage("OnClick");
                Assert.True(EngineHost.RunUntil(() => !container.activeSelf));
                // The spin's 100 is spent and the failed bonus paid nothing: 1000 becomes 900.
                Assert.Equal(900, Session.Balance);
                Assert.Equal("900", BalanceShown());

                // The reels play on.
                restore();
                server.NextReels = SlotScene.LosingReels();
                controller.SpinTouch();
                // A losing spin at 100 takes the shown balance from 900 to 800.
                Assert.True(EngineHost.RunUntil(() => BalanceShown() == "800"));
                Assert.False(container.activeSelf);

                // A safe game's pick without a session ends its game the same way.
                Assert.True(EngineHost.RunUntil(() => !SlotScene.Get<bool>(controller, "busy")));
                SpinToBonus(server, controller, 10);
                // The restore of this second drop is not kept; the one called below is the restore
                // from the first drop.
                DropSessions(server);
                parts.Safe.Select();
                Assert.True(EngineHost.RunUntil(() => !container.activeSelf));
                // The safe game reports "error" once, and the bonus container closes.
                Assert.Equal(new[] { "error" }, parts.SafeResults);
                // A third spin's bet, with no win, leaves 700.
                Assert.Equal("700", BalanceShown());

                // The line game, shown again, takes its pick.
                restore();
                Assert.True(EngineHost.RunUntil(() => !SlotScene.Get<bool>(controller, "busy")));
                SpinToBonus(server, controller, 9);
                server.NextBonusSteps.Enqueue(true);
                lines[1].SendMessage("OnClick");
                // After the restore, the island game pays normally again, from 700.
                AssertPaid(server, container, 700);
            }
        }

        [Fact]
        public void TestSceneFunDoorRequestIsAnsweredAndLogged()
        {
            using (var server = new GameServer.StandInServer())
            {
                server.Start(0);
                Game.StartOnline(server);
                string[] lines;
                using (var log = new GameLog())
                {
                    // A new TestSceneController sends its fun request on its own once started. The
                    // logged body line marks that the answer came back.
                    new GameObject("TestScene").AddComponent<TestSceneController>();
                    Assert.True(EngineHost.RunUntil(() => log.Text.Contains("BodyAsText = ")));

                    // Without a session the fun error comes back and is logged.
                    DropSessions(server);
                    // A second instance sends the same request, which fails now that sessions are
                    // dropped.
                    new GameObject("TestScene").AddComponent<TestSceneController>();
                    Assert.True(EngineHost.RunUntil(() => log.Text.Contains("errorData = ")));
                    // The lines are taken before the log is disposed.
                    lines = log.Text.Split('\n');
                }
                // Lines are trimmed because the log may keep line-end characters or indentation on
                // them.
                Assert.Contains("status code = 200", lines.Select(l => l.Trim()));
                // The logged error carries code 401 for the missing session.
                Assert.Contains(lines, l => l.StartsWith("errorData = Code: 401"));
            }
        }
    }
}
