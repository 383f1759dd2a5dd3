using System;
using System.IO;
using DalveRa;
using UnityEngine;
using Xunit;
using static Security.Tests.Build;

namespace Security.Tests
{
    /// <summary>
    /// What the game hall's scenes and prefabs hold for J10-J13 (scenes are engine assets, so the
    /// tests build their objects as the engine would): the carousel with its slot item prefab, the
    /// slot menu's loader and a slot scene, the popups and the demo top bar; and a device's data.
    /// </summary>
    public static class HallScene
    {
        public const string SlotItemPrefab = "Prefabs/SlotItem";
        public const string DemoCashierPopup = "Prefabs/Popup/DemoCashier";

        /// <summary>
        /// The scene's UI root with a PopupManager, as every scene holds one.
        /// </summary>
        public static GameObject Popups(bool newProcess = true)
        {
            var root = new GameObject("UI Root (2D)");
            root.AddComponent<PopupManager>();
            if (newProcess)
            {
                // The manager's lists are static and outlive a scene; a new process starts with none.
                PopupManager.CloseAllPopups();
            }
            EngineHost.PrefabBuilders[DemoCashierPopup] = popup => popup.AddComponent<DemoCashierController>();
            return root;
        }

        /// <summary>
        /// The Gamehall's carousel: a clipped scroll view (tag "SlotsList") holding the SlotsList,
        /// its grid with the wrap content and UICenterOnChild, and the arrow buttons. Start fills it
        /// from the slot item prefab. Without centreOnChild the grid holds no UICenterOnChild.
        /// </summary>
        public static SlotsList Carousel(bool centreOnChild = true)
        {
            Popups();
            EngineHost.PrefabBuilders[SlotItemPrefab] = BuildSlotItem;

            var view = new GameObject("Scroll View");
            view.SetActive(false);
            view.tag = "SlotsList";
            var panel = view.AddComponent<UIPanel>();
            panel.clipping = UIDrawCall.Clipping.SoftClip;
            panel.baseClipRegion = new Vector4(0f, 0f, 1200f, 400f);
            view.AddComponent<UIScrollView>();
            view.AddComponent<BoxCollider>();
            var grid = Child(view, "Grid");
            var wrap = grid.AddComponent<SlotsWrapContent>();
            wrap.itemSize = 240;
            if (centreOnChild)
            {
                grid.AddComponent<UICenterOnChild>();
            }

            var list = view.AddComponent<SlotsList>();
            list.SlotItemPrefab = Resources.Load<GameObject>(SlotItemPrefab);
            list.GridObject = grid;
            list.WrapContentSlot = wrap;
            list.PreviousSlotButton = new GameObject("Previous").AddComponent<UIButton>();
            list.NextSlotButton = new GameObject("Next").AddComponent<UIButton>();
            view.SetActive(true);
            return list;
        }

        // One carousel item: icon, progress bar, the buttons and badges (hidden until the item
        // shows them), its collider and click trigger, and the music it mutes while centred.
        private static void BuildSlotItem(GameObject item)
        {
            item.AddComponent<UIWidget>();
            var collider = item.AddComponent<BoxCollider>();
            item.AddComponent<SlotItemCenterOnClick>();
            var actions = item.AddComponent<SlotItemActions>();
            actions.SlotCollider = collider;
            actions.trigger = item.AddComponent<UIEventTrigger>();
            actions.audioController = item.AddComponent<AudioController>();
            actions.Icon = Add<UI2DSprite>(item, "Icon");
            actions.ProgressBar = Child(item, "ProgressBar", false);
            actions.ProgressBar.AddComponent<UIProgressBar>().value = 0f;
            actions.ProgressBar.AddComponent<DalveRa.ProgressBar>();
            // The buttons' clicks call DownloadSlot, UpdateSlot, PlayReal and PlayFun.
            actions.DownloadButton = Button(item, "DownloadButton");
            actions.UpdateButton = Button(item, "UpdateButton");
            actions.PlayButton = Button(item, "PlayButton");
            actions.DemoButton = Button(item, "DemoButton");
            actions.Soon = Child(item, "Soon", false);
            actions.NewSlot = Child(item, "NewSlot", false);
        }

        private static GameObject Button(GameObject item, string name)
        {
            GameObject button = Child(item, name, false);
            button.AddComponent<UIButton>();
            return button;
        }

        /// <summary>
        /// Runs frames until the carousel has its items and has centred the saved index.
        /// </summary>
        public static SlotItemActions[] Fill(SlotsList list)
        {
            Assert.True(EngineHost.RunUntil(() => list.GridObject.activeSelf && list.GridObject.transform.childCount > 0
                && Array.TrueForAll(list.GridObject.GetComponentsInChildren<SlotItemActions>(), Settled)));
            return list.GridObject.GetComponentsInChildren<SlotItemActions>();
        }

        /// <summary>
        /// True once the item's scale animation has reached its target (its buttons are then
        /// refreshed and its click bound).
        /// </summary>
        public static bool Settled(SlotItemActions item)
        {
            Vector3 scale = item.transform.localScale;
            return scale == item.preview || scale == item.normal;
        }

        /// <summary>
        /// Runs frames until the item at index is centred and every item has settled.
        /// </summary>
        public static void Centre(SlotsList list, SlotItemActions[] items, int index)
        {
            Assert.True(EngineHost.RunUntil(() => list.GetCurrentPosition() == index
                && items[index].transform.localScale == items[index].normal
                && Array.TrueForAll(items, Settled)));
        }

        /// <summary>
        /// The slot menu scene (Slotmenu or SlotmenuDemo) as the engine loads it: the loader
        /// (SlotLoaderChecker on "SlotMenuLoader", with the "LoaderContainer" and its iOS bar) and
        /// the container that the slot's scene moves into (tag "SlotMenuGameContainer"), and what
        /// more adds. Without loaderContainer the scene holds no "LoaderContainer".
        /// </summary>
        public static void SlotMenu(string scene, Action more = null, bool loaderContainer = true)
        {
            EngineHost.SceneBuilders[scene] = () =>
            {
                Popups(false);
                var container = new GameObject("SlotMenuGameContainer");
                container.tag = "SlotMenuGameContainer";
                GameObject ios = null;
                if (loaderContainer)
                {
                    var loaders = new GameObject("LoaderContainer");
                    ios = Child(loaders, "iOS", false);
                    var bar = Child(ios, "Progress Bar");
                    var progress = bar.AddComponent<LoadingProgressBar>();
                    progress.ProgressBar = bar.AddComponent<UIProgressBar>();
                    progress.ProgressLabel = Add<UILabel>(bar, "Label");
                }
                var loader = new GameObject("SlotMenuLoader");
                loader.AddComponent<SlotLoaderChecker>().iOS = ios;
                if (more != null)
                {
                    more();
                }
            };
        }

        /// <summary>
        /// A slot's scene (from its bundle, or built in): its root (tag SlotContainer) with
        /// OnSlotLoaded, which moves it into the menu's container, OnSlotmenuLoaded, and what more adds.
        /// </summary>
        public static void Slot(string scene, Action<GameObject> more = null)
        {
            EngineHost.SceneBuilders[scene] = () =>
            {
                var root = new GameObject(scene);
                root.tag = "SlotContainer";
                root.AddComponent<OnSlotLoaded>();
                root.AddComponent<OnSlotmenuLoaded>();
                if (more != null)
                {
                    more(root);
                }
            };
        }

        /// <summary>
        /// The top bar of the real-mode scenes with its labels.
        /// </summary>
        public static TopBar TopBar()
        {
            var bar = new GameObject("TopBar");
            bar.SetActive(false);
            var topBar = bar.AddComponent<TopBar>();
            topBar.BalanceLabel = Add<UILabel>(bar, "Balance");
            topBar.LevelLabel = Add<UILabel>(bar, "Level");
            topBar.BonusLabel = Add<UILabel>(bar, "Bonus");
            bar.SetActive(true);
            return topBar;
        }

        /// <summary>
        /// The demo top bar with its balance label.
        /// </summary>
        public static TopBarDemo DemoTopBar()
        {
            var bar = new GameObject("TopBarDemo");
            bar.SetActive(false);
            var topBar = bar.AddComponent<TopBarDemo>();
            topBar.BalanceLabel = Add<UILabel>(bar, "Balance");
            bar.SetActive(true);
            return topBar;
        }

        /// <summary>
        /// A device's data folder from earlier runs: the slots whose bundles it downloaded, the
        /// first of them stored at an older version (0) when olderFirst is set.
        /// </summary>
        public static string Device(bool olderFirst, params string[] downloaded)
        {
            string data = Game.NewDataFolder();
            Game.Start(data);
            foreach (string slot in downloaded)
            {
                File.WriteAllText(BundleFile(slot), "old bundle of " + slot);
            }
            if (olderFirst)
            {
                GamePrefs.Add("slotList", "[{\"Id\":\"" + downloaded[0] + "\",\"Version\":0,\"IsEnabled\":true}]");
            }
            return data;
        }

        /// <summary>
        /// The file of a slot's bundle on the device.
        /// </summary>
        public static string BundleFile(string slot)
        {
            return Path.Combine(Application.persistentDataPath, slot + ".bundle");
        }

    }
}
