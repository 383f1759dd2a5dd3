using System;
using System.Collections.Generic;
using System.Linq;
using UI.Cashbox;
using UnityEngine;
using Xunit;
using static Security.Tests.Build;

namespace Security.Tests
{
    /// <summary>
    /// What the cashier's prefab ("CashboxPopup", opened from the hall's top bar) and its rows and
    /// popups hold, built as the engine would (prefabs are engine assets), and a user ready to pay.
    /// </summary>
    public class CashierScene
    {
        /// <summary>
        /// Open registers a prefab builder under each of these paths. BuildHistory also passes
        /// HistoryRow to Resources.Load, so that load is answered by the builder registered under
        /// the same key.
        /// </summary>
        public const string Popup = "Prefabs/Popup/CashboxPopup";
        public const string HistoryRow = "Prefabs/Cashbox/CashHistoryItem";
        public const string QiwiPopup = "Prefabs/Popup/QiwiPopup";
        public const string BonusOffer = "Prefabs/Popup/BonusLocalizedPopupTemplate";

        public CashboxController Cashbox;
        public CashInController CashIn;
        public CashOutController CashOut;
        public CashHistoryController History;
        public TopBar TopBar;

        /// <summary>
        /// This is null until any native dialog has been shown, which is why some tests check for
        /// null before reading its Title.
        /// </summary>
        public static NativeDialogs.Dialog LastDialog
        {
            get { return NativeDialogs.Instance.Shown.LastOrDefault(); }
        }

        /// <summary>
        /// The logged-in user (see Game.StartOnline) with an e-mail and, unless told otherwise, a
        /// confirmed e-mail and a filled profile; the session loads the account again, as the start
        /// does.
        /// </summary>
        public static GameServer.ServerUser ReadyUser(GameServer.StandInServer server, bool emailConfirmed = true, bool profileFilled = true)
        {
            var user = server.Users.Last();
            // The user's fields are written under server.Sync, the same lock the tests take
            // whenever they read or change server state.
            lock (server.Sync)
            {
                user.Email = user.Login + "@example.com";
                user.EmailConfirmed = emailConfirmed;
                // A null first and last name is how this helper leaves the profile unfilled.
                // RefusedWithdrawals relies on that to get the ProfileNotFilled text.
                user.FirstName = profileFilled ? "Ivan" : null;
                user.LastName = profileFilled ? "Petrov" : null;
            }
            // LoadUserData reports completion through its callback. RunUntil pumps frames until
            // the flag is set, and Assert.True fails the test if RunUntil returns false.
            bool loaded = false;
            ServerHelper.LoadUserData(() => loaded = true);
            Assert.True(EngineHost.RunUntil(() => loaded));
            return user;
        }

        /// <summary>
        /// The hall's UI root (PopupManager) and top bar, then the player taps the cashier button:
        /// runs until the cashier has loaded and shows its deposit tab. Without bonusOffer, the
        /// cashier's prefab holds no bonus offer.
        /// </summary>
        public static CashierScene Open(bool bonusOffer = true)
        {
            // ChangeScene below is called on TopBar.Instance, so the popup root and the top bar
            // are built before it.
            HallScene.Popups();
            TopBar topBar = HallScene.TopBar();

            // Builders are indexer assignments, so each Open replaces any builder registered
            // earlier under the same path. They are registered before ChangeScene, which is what
            // instances the cashier. The lambda captures bonusOffer.
            EngineHost.PrefabBuilders[Popup] = popup => BuildCashier(popup, bonusOffer);
            EngineHost.PrefabBuilders[HistoryRow] = BuildHistoryRow;
            EngineHost.PrefabBuilders[BonusOffer] = BuildBonusOffer;
            // The QIWI popup gets only the two labels that the phone-deposit test reads.
            EngineHost.PrefabBuilders[QiwiPopup] = popup =>
            {
                var qiwi = popup.AddComponent<QiwiPopupController>();
                qiwi.sumLabel = Add<UILabel>(popup, "Sum");
                qiwi.phoneNumberLabel = Add<UILabel>(popup, "Phone");
            };

            TopBar.Instance.ChangeScene();
            // FindObjectOfType runs straight after ChangeScene, so the cashier must already exist
            // by then, or the NotNull assertion fails.
            var scene = new CashierScene { TopBar = topBar, Cashbox = UnityEngine.Object.FindObjectOfType<CashboxController>() };
            Assert.NotNull(scene.Cashbox);
            scene.CashIn = scene.Cashbox.CashInContainer.GetComponent<CashInController>();
            scene.CashOut = scene.Cashbox.CashOutContainer.GetComponent<CashOutController>();
            scene.History = scene.Cashbox.HistoryContainer.GetComponent<CashHistoryController>();
            // An active deposit tab with no SystemPreloader open means the cashier's data has
            // arrived. The two extra frames let the updates that follow loading run before callers
            // make their assertions.
            Assert.True(EngineHost.RunUntil(() => scene.CashIn.gameObject.activeSelf && !PopupManager.IsPopupOpened("SystemPreloader")));
            EngineHost.RunFrames(2);
            return scene;
        }

        /// <summary>
        /// The player taps a toggle (a payment method, a sum).
        /// </summary>
        public static void Tap(UIToggle toggle)
        {
            // Setting value on an NGUI toggle fires its onChange delegates, which here call
            // OnSelectDefaultSum or OnSelectPaymentType. One frame lets the resulting UI updates
            // run.
            toggle.value = true;
            EngineHost.RunFrames(1);
        }

        public UIToggle CashInMethod(PaymentType type)
        {
            // MethodToggles builds the toggles in Enum.GetNames order, which is ascending
            // underlying value. (int)type therefore equals the position only while PaymentType's
            // values run 0, 1, 2 with no gaps.
            return CashIn.PaymentTypeToggles[(int)type];
        }

        public UIToggle CashOutMethod(PaymentType type)
        {
            return CashOut.toggles[(int)type];
        }

        /// <summary>
        /// The history rows shown, top first.
        /// </summary>
        public List<CashHistoryItemController> Rows
        {
            get
            {
                // Passing true also returns rows whose GameObject is inactive. The list follows
                // hierarchy order.
                return History.contentGrid.GetComponentsInChildren<CashHistoryItemController>(true).ToList();
            }
        }

        /// <summary>
        /// The tab switch runs until the preloaders it opens are closed again.
        /// </summary>
        public void SwitchTo(string container)
        {
            // The argument is the container GameObject's name as BuildCashier creates it, such as
            // "CashOutContainer" or "HistoryContainer".
            Cashbox.SwitchContainer(container);
            Assert.True(EngineHost.RunUntil(() => !PopupManager.IsPopupOpened("SystemPreloader")));
            EngineHost.RunFrames(2);
        }

        /// <summary>
        /// Does the action, then runs with the game's log on the console until it shows a toast,
        /// and returns the toast's text.
        /// </summary>
        public static string ToastAfter(Action action)
        {
            // Only toasts logged after the GameLog is created are captured. The method returns the
            // first one after the action, not the latest.
            using (var log = new GameLog())
            {
                action();
                Assert.True(EngineHost.RunUntil(() => log.Toasts.Count > 0));
                return log.Toasts[0];
            }
        }

        // The cashier: its backgrounds, the bonus offer (if any) and the three tabs.
        private static void BuildCashier(GameObject popup, bool bonusOffer)
        {
            // BonusPopupController is added to the same popup object only when bonusOffer is set.
            // Without it, no bonus offer opens over the cashier.
            var cashbox = popup.AddComponent<CashboxController>();
            if (bonusOffer)
            {
                popup.AddComponent<BonusPopupController>();
            }
            cashbox.MainBackground = Add<UI2DSprite>(popup, "MainBackground");
            cashbox.AdditionalBackground = Add<UISprite>(popup, "AdditionalBackground");
            // These three names are the strings that SwitchTo passes to SwitchContainer.
            cashbox.CashInContainer = Child(popup, "CashInContainer");
            cashbox.CashOutContainer = Child(popup, "CashOutContainer");
            cashbox.HistoryContainer = Child(popup, "HistoryContainer");
            BuildCashIn(cashbox.CashInContainer);
            BuildCashOut(cashbox.CashOutContainer, cashbox);
            BuildHistory(cashbox.HistoryContainer);
        }

        private static void BuildCashIn(GameObject tab)
        {
            var cashIn = tab.AddComponent<CashInController>();
            // Groups are 1 for deposit methods, 2 for deposit sums and 3 for withdrawal methods.
            // NGUI toggles sharing a nonzero group are exclusive, so separate groups keep a method
            // choice from clearing a sum choice.
            cashIn.PaymentTypeToggles = MethodToggles(tab, 1);
            // There are six sum toggles, named "0" to "5". That name is the string
            // OnSelectDefaultSum receives.
            cashIn.sumsToggles = new UIToggle[6];
            for (int i = 0; i < cashIn.sumsToggles.Length; i++)
            {
                var toggle = Child(tab, i.ToString()).AddComponent<UIToggle>();
                toggle.group = 2;
                Add<UILabel>(toggle.gameObject, "Label");
                EventDelegate.Set(toggle.onChange, () =>
                {
                    // UIToggle.current is the toggle whose change is being reported. Only a toggle
                    // turning on forwards its name, so the toggle its group turns off stays
                    // silent. Its parent is the tab that holds CashInController.
                    UIToggle tapped = UIToggle.current;
                    if (tapped.value)
                    {
                        tapped.transform.parent.GetComponent<CashInController>().OnSelectDefaultSum(tapped.name);
                    }
                });
                cashIn.sumsToggles[i] = toggle;
            }
            // There are five preset sums per method and currency. The tests read them by position:
            // the card's index 1 is 1000, QIWI's index 0 is 500 and index 2 is 2000, and mobile's
            // index 1 is 300.
            cashIn.defaultSumsCreditCardRUB = new[] { 500, 1000, 2000, 5000, 10000 };
            cashIn.defaultSumsQiwiRUB = new[] { 500, 1000, 2000, 5000, 10000 };
            cashIn.defaultSumsMobileRUB = new[] { 100, 300, 500, 1000, 3000 };
            cashIn.defaultSumsCreditCardUSD = new[] { 5, 10, 20, 50, 100 };
            cashIn.defaultSumsQiwiUSD = new[] { 5, 10, 20, 50, 100 };
            cashIn.defaultSumsMobileUSD = new[] { 1, 3, 5, 10, 30 };
            cashIn.cardNumberLabel = Child(tab, "CardNumberLabel");
            cashIn.phoneNumberLabel = Child(tab, "PhoneNumberLabel");
            cashIn.numberInput = Add<UILabel>(tab, "Number");
            cashIn.paymentUrl = Add<OpenUrlController>(tab, "PaymentPage");
            cashIn.applyCollider = Add<BoxCollider>(tab, "Apply");
        }

        private static void BuildCashOut(GameObject tab, CashboxController cashbox)
        {
            var cashOut = tab.AddComponent<CashOutController>();
            // This gives the withdrawal panel a reference back to the cashbox that owns its tab.
            cashOut.cashboxController = cashbox;
            cashOut.toggles = MethodToggles(tab, 3).ToList();
            cashOut.sumLabel = Add<UILabel>(tab, "Sum");
            cashOut.numberContainer = Child(tab, "NumberContainer");
            cashOut.numberLabel = Add<UILabel>(cashOut.numberContainer, "Number");
            cashOut.cardholderContainer = Child(tab, "CardholderContainer");
            cashOut.cardholderLabel = Add<UILabel>(cashOut.cardholderContainer, "Cardholder");
            cashOut.requisitesContainer = Child(tab, "RequisitesContainer");
            cashOut.requisitesLabel = Add<UILabel>(cashOut.requisitesContainer, "Requisites");
            cashOut.profileFilledLabel = Add<UILabel>(tab, "ProfileFilled");
            cashOut.emailConfirmLabel = Add<UILabel>(tab, "EmailConfirmed");
            cashOut.acceptAgreementCheckbox = Add<UIToggle>(tab, "AcceptAgreement");
            cashOut.applyButton = Add<UIButton>(tab, "Apply");
        }

        private static void BuildHistory(GameObject tab)
        {
            var history = tab.AddComponent<CashHistoryController>();
            // This load is answered by the HistoryRow builder, which Open registers before
            // ChangeScene builds this tab.
            history.historyItemGO = Resources.Load<GameObject>(HistoryRow);
            history.contentGrid = Add<UIGrid>(tab, "Grid");
            history.operationsHistoryTable = Child(tab, "Table");
            history.navigation = Child(tab, "Navigation");
            // The tests find the CurrentPage and TotalPages labels by these names under
            // navigation.
            Add<UILabel>(history.navigation, "CurrentPage");
            Add<UILabel>(history.navigation, "TotalPages");
        }

        private static void BuildHistoryRow(GameObject row)
        {
            var item = row.AddComponent<CashHistoryItemController>();
            item.itemNumber = Add<UILabel>(row, "Number");
            item.directionSprite = Add<UISprite>(row, "Direction");
            item.methodSprite = Add<UISprite>(row, "Method");
            item.itemOperationTypeIcons = Add<UILabel>(row, "OperationIcons");
            item.itemOperationType = Add<UILabel>(row, "Operation");
            item.itemSum = Add<UILabel>(row, "Sum");
            item.itemDate = Add<UILabel>(row, "Date");
            item.itemStatus = Add<UILabel>(row, "Status");
            // Cancel is a plain child object, and the tests check its activeSelf to see whether a
            // row can be cancelled.
            item.cancelButton = Child(row, "Cancel");
        }

        // The bonus offer: its background, the welcome countdown, the texts of each layout and
        // the button.
        private static void BuildBonusOffer(GameObject go)
        {
            var offer = go.AddComponent<RealBonusLocalizedPopupController>();
            offer.BgTexture = go.AddComponent<UITexture>();
            offer.WelcomeBonusContainer = Child(go, "Welcome");
            offer.RemainingTimeContainer = Child(offer.WelcomeBonusContainer, "RemainingTime");
            offer.HoursLabel = Add<UILabel>(offer.RemainingTimeContainer, "Hours");
            offer.MinutesLabel = Add<UILabel>(offer.RemainingTimeContainer, "Minutes");
            offer.SecondsLabel = Add<UILabel>(offer.RemainingTimeContainer, "Seconds");
            offer.ClassBonusContainer = BonusTexts(go, "Class");
            offer.VIPBonusContainer = BonusTexts(go, "VIP");
            offer.OrdinalBonusContainer = BonusTexts(go, "Ordinal");
            // The button is a UIWidget so that its anchors exist. The bonus-offer test compares
            // its topAnchor with the main text's bottomAnchor.
            offer.GetBonusButton = Add<UIWidget>(go, "GetBonus").gameObject;
            offer.GetBonusButtonLabel = Add<UILabel>(offer.GetBonusButton, "Label");
        }

        private static GameObject BonusTexts(GameObject parent, string name)
        {
            GameObject container = Child(parent, name);
            // Each of the three layout containers gets the same seven labels. The test reads
            // Header and MainText from the Ordinal container.
            foreach (string label in new[] { "Header", "MainText", "AdditionalText", "AdditionalSecondText", "Value", "AdditionalText_2", "Value_2" })
            {
                Add<UILabel>(container, label);
            }
            return container;
        }

        // The method tabs "CreditCard", "QIWI" and "Mobile" (PaymentType's names and order): a tap
        // sends the tab's name to the panel's OnSelectPaymentType.
        private static UIToggle[] MethodToggles(GameObject tab, int group)
        {
            // There is one toggle per PaymentType name, each named after its member, so a tapped
            // toggle's name is the method's name.
            return Enum.GetNames(typeof(PaymentType)).Select(name =>
            {
                var toggle = Add<UIToggle>(tab, name);
                toggle.group = group;
                EventDelegate.Set(toggle.onChange, () =>
                {
                    UIToggle tapped = UIToggle.current;
                    if (tapped.value)
                    {
                        // SendMessage reaches whatever component on the tab defines
                        // OnSelectPaymentType. The same helper therefore serves both the deposit
                        // tab and the withdrawal tab.
                        tapped.transform.parent.gameObject.SendMessage("OnSelectPaymentType", tapped.name);
                    }
                });
                return toggle;
            }).ToArray();
        }
    }
}
