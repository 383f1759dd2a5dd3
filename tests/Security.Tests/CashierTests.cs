/*
 * Tests the cashier end to end against GameServer.StandInServer. Each test starts and logs in
 * through StartServer, prepares the user with CashierScene.ReadyUser where it needs one, opens
 * CashierScene and then calls controller methods as the player's taps would. Native dialog and
 * picker answers are queued before the call that shows the prompt, and RunFrames or RunUntil pumps
 * the engine until the outcome appears. Assertions then cover the UI, the session and server
 * state. Server state is read and changed under server.Sync. The balances asserted show the user
 * starting with 1000.
 */
using System.Linq;
using UI.Cashbox;
using UnityEngine;
using Xunit;
using static Security.Tests.Game;

namespace Security.Tests
{
    /// <summary>
    /// J14 (open the cashier with J8's bonus offer, switch tabs), J15 (deposit by card, a saved
    /// card, mobile, QIWI), J16 (withdrawal) and J17 (history, cancelling a pending withdrawal), for
    /// a user logged in against the server stand-in.
    /// </summary>
    public class CashierTests
    {
        /// <summary>
        /// setUp runs before Start and StartOnline, so offers and texts it changes are in place
        /// before the game first talks to the server.
        /// </summary>
        private static GameServer.StandInServer StartServer(System.Action<GameServer.StandInServer> setUp = null)
        {
            var server = new GameServer.StandInServer();
            if (setUp != null)
            {
                setUp(server);
            }
            server.Start(0);
            Game.StartOnline(server);
            return server;
        }

        [Fact]
        public void OpeningTheCashierLoadsItsDataAndSwitchesTabs()
        {
            // 8 * 24 * 3600 is 691200 seconds, which is 192 hours. Once at least a second has
            // ticked off, the countdown reads 191, 59, 59, as asserted below.
            using (var server = StartServer(s => s.BonusOffers[0].LeftSeconds = 8 * 24 * 3600))
            {
                var cashier = CashierScene.Open();

                // The keys are sorted so the check does not depend on the dictionary's enumeration
                // order.
                Assert.Equal(new[] { "cc", "mk", "qiwi", "sms" }, Session.CashierSettingsDictionary.Keys.OrderBy(k => k));
                Assert.Equal(0, Session.HistoryPagesCount);
                Assert.Equal(StringUtil.FormatMoney(server.StartRealBalance, false), cashier.TopBar.BalanceLabel.text);
                // The deposit tab, by card with a new card, its sums from the card presets.
                Assert.True(cashier.Cashbox.MainBackground.enabled);
                Assert.False(cashier.Cashbox.CashOutContainer.activeSelf);
                Assert.True(cashier.CashInMethod(PaymentType.CreditCard).value);
                Assert.Equal(Constants.CashboxNewCard, cashier.CashIn.numberInput.text);
                // Toggle 1 shows the card preset at index 1, which is 1000, with a "+" in front.
                Assert.Equal("+" + StringUtil.FormatMoney(1000), cashier.CashIn.sumsToggles[1].transform.Find("Label").GetComponent<UILabel>().text);
                // The welcome bonus is offered over the cashier, its button below its text; taken,
                // its sum is the card deposit's.
                Assert.Equal("eightdays1", Session.BonusSysNameToShow);
                Assert.True(PopupManager.IsPopupOpened(Constants.BonusLocalizedPopupTemplate));
                var offer = Object.FindObjectOfType<RealBonusLocalizedPopupController>();
                Transform texts = offer.OrdinalBonusContainer.transform;
                Assert.True(offer.OrdinalBonusContainer.activeSelf);
                Assert.Equal("Приветственный бонус", texts.Find("Header").GetComponent<UILabel>().text);
                Assert.Equal("Пополните счёт картой и получите бонус", texts.Find("MainText").GetComponent<UILabel>().text);
                Assert.Equal("Получить бонус", offer.GetBonusButtonLabel.text);
                // Its eight days left count down in hours.
                Assert.Equal(new[] { "191", "59", "59" }, new[] { offer.HoursLabel.text, offer.MinutesLabel.text, offer.SecondsLabel.text });
                Assert.True(offer.GetBonusButton.GetComponent<UIWidget>().topAnchor.relative < texts.Find("MainText").GetComponent<UILabel>().bottomAnchor.relative);
                // The assertions that follow check that taking the offer closes it and leaves sum
                // toggle 5 selected, labelled +100.
                offer.GetBonus();
                EngineHost.RunFrames(1);
                Assert.False(PopupManager.IsPopupOpened(Constants.BonusLocalizedPopupTemplate));
                Assert.True(cashier.CashIn.sumsToggles[5].value);
                Assert.Equal("+" + StringUtil.FormatMoney(100), cashier.CashIn.sumsToggles[5].transform.Find("Label").GetComponent<UILabel>().text);

                // Switching to QIWI shows the phone field and swaps in QIWI's presets, where index
                // 0 is 500.
                CashierScene.Tap(cashier.CashInMethod(PaymentType.QIWI));
                Assert.True(cashier.CashIn.phoneNumberLabel.activeSelf);
                Assert.Equal("+" + StringUtil.FormatMoney(500), cashier.CashIn.sumsToggles[0].transform.Find("Label").GetComponent<UILabel>().text);

                cashier.SwitchTo("CashOutContainer");
                Assert.True(cashier.Cashbox.CashOutContainer.activeSelf);
                Assert.False(cashier.Cashbox.CashInContainer.activeSelf);

                // The first visit to the history shows its page, then the balance as the server has it now.
                lock (server.Sync)
                {
                    // The balance is changed on the server before the history opens. The final
                    // RunUntil can then only pass if the top bar refetches it rather than keeping
                    // the start balance.
                    server.Users.Last().RealBalance = 1234;
                }
                cashier.SwitchTo("HistoryContainer");
                Assert.True(cashier.Cashbox.HistoryContainer.activeSelf);
                Assert.Empty(cashier.Rows);
                Assert.Equal("1", cashier.History.navigation.transform.Find("CurrentPage").GetComponent<UILabel>().text);
                // The balance refresh can arrive after the history page, so this waits rather than
                // asserting once.
                Assert.True(EngineHost.RunUntil(() => cashier.TopBar.BalanceLabel.text == StringUtil.FormatMoney(1234, false)));
            }
        }

        [Fact]
        public void CashierWithoutABonusOfferShowsItsDepositTab()
        {
            using (var server = StartServer())
            {
                var cashier = CashierScene.Open(bonusOffer: false);

                // Both backgrounds are enabled even when no bonus offer is present.
                Assert.True(cashier.Cashbox.MainBackground.enabled);
                Assert.True(cashier.Cashbox.AdditionalBackground.enabled);
                Assert.True(cashier.CashInMethod(PaymentType.CreditCard).value);
                Assert.False(PopupManager.IsPopupOpened(Constants.BonusLocalizedPopupTemplate));
            }
        }

        // The player pays 1000 by a new card: the provider's page opens, and the player comes
        // back to the game from it. The deposit's transaction id is returned.
        private static long DepositByCard(CashierScene cashier)
        {
            // The URL count is recorded first, so the new payment page is found by index even when
            // earlier URLs were opened in the same test.
            int opened = EngineHost.OpenedUrls.Count;
            CashierScene.Tap(cashier.CashIn.sumsToggles[1]);
            cashier.CashIn.OnConfirmPayment();
            Assert.True(EngineHost.RunUntil(() => EngineHost.OpenedUrls.Count > opened));
            // The transaction id is the path segment after the last '/'. For example
            // ".../billing/pay/42" gives 42.
            return long.Parse(EngineHost.OpenedUrls[opened].Substring(EngineHost.OpenedUrls[opened].LastIndexOf('/') + 1));
        }

        [Fact]
        public void CardDepositPaidOnTheProvidersPageGrowsTheBalanceAndTheCardIsOfferedAgain()
        {
            const string card = "411111******1111";
            using (var server = StartServer())
            {
                var user = CashierScene.ReadyUser(server);
                var cashier = CashierScene.Open();

                long transId = DepositByCard(cashier);
                Assert.Equal(server.Url + "/billing/pay/" + transId, EngineHost.OpenedUrls[0]);
                // PayForTest marks the transaction paid with the given card.
                // SendApplicationPause(false) stands for the player returning to the app, which
                // prompts the cashier to check the payment.
                server.PayForTest(transId, card);
                EngineHost.SendApplicationPause(false);

                // 1000 at the start plus the 1000 deposit gives 2000.
                Assert.True(EngineHost.RunUntil(() => cashier.TopBar.BalanceLabel.text == StringUtil.FormatMoney(2000, false)));
                Assert.Contains(NativeDialogs.Instance.Shown, d => d.Message == Constants.VisaBillingSuccessMessage);
                Assert.Equal(2000, user.RealBalance);
                var row = Assert.Single(Session.CashierFullList);
                Assert.Equal("+", row.SysName);
                Assert.Equal(1000, row.Sum);
                Assert.True(Session.IsCashInDep);

                // The paid card is offered for the next deposit; paying with it goes to the
                // provider's page too, which refuses it unpaid.
                Assert.Equal(new[] { card, Constants.CashboxNewCard }, cashier.CashIn.GetPickerItems());
                // The answer is queued before OnSelectNumber shows the picker. Index 0 picks the
                // saved card, the first entry.
                NativePicker.Instance.QueueAnswer(0);
                cashier.CashIn.OnSelectNumber();
                EngineHost.RunFrames(2);
                Assert.Equal(card, cashier.CashIn.numberInput.text);
                DepositByCard(cashier);
                Assert.Equal(card, server.CashierOperations.Last().Number);
                EngineHost.SendApplicationPause(false);
                // With no PayForTest call, the server still has this deposit unpaid, so an error
                // dialog with UnpaidMessage is expected and the balance stays at 2000.
                Assert.True(EngineHost.RunUntil(() => CashierScene.LastDialog.Title == Constants.TitleError));
                Assert.Equal(server.UnpaidMessage, CashierScene.LastDialog.Message);
                Assert.Equal(2000, user.RealBalance);
            }
        }

        [Fact]
        public void UnpaidCardDepositShowsTheLastBillingError()
        {
            using (var server = StartServer())
            {
                var user = CashierScene.ReadyUser(server);
                var cashier = CashierScene.Open();

                DepositByCard(cashier);
                EngineHost.SendApplicationPause(false);

                // LastDialog is null until a dialog appears, so the null check keeps the wait from
                // throwing.
                Assert.True(EngineHost.RunUntil(() => CashierScene.LastDialog != null && CashierScene.LastDialog.Title == Constants.TitleError));
                Assert.Equal(server.UnpaidMessage, CashierScene.LastDialog.Message);
                Assert.DoesNotContain(NativeDialogs.Instance.Shown, d => d.Message == Constants.VisaBillingSuccessMessage);
                Assert.Equal(1000, user.RealBalance);
                // The apply collider is enabled again after the failure, so the player can try
                // once more.
                Assert.True(cashier.CashIn.applyCollider.enabled);
            }
        }

        [Fact]
        public void CardPaymentPageThatFailsToLoadReleasesTheCashier()
        {
            using (var server = StartServer())
            {
                CashierScene.ReadyUser(server);
                var cashier = CashierScene.Open();

                DepositByCard(cashier);
                // The server is stopped after the page has opened, so the check made on return
                // cannot reach it. The cashier must still re-enable apply and close the preloader.
                server.Stop();
                EngineHost.SendApplicationPause(false);

                Assert.True(EngineHost.RunUntil(() => cashier.CashIn.applyCollider.enabled));
                Assert.False(PopupManager.IsPopupOpened("SystemPreloader"));
            }
        }

        [Fact]
        public void PhoneDepositsEndInTheQiwiPopupAndTheSmsDialog()
        {
            using (var server = StartServer())
            {
                var user = CashierScene.ReadyUser(server);
                var cashier = CashierScene.Open();

                // QIWI: the player adds his phone, picks 2000 and confirms; the invoice is issued.
                CashierScene.Tap(cashier.CashInMethod(PaymentType.QIWI));
                // OK with a typed phone answers the prompt OnSelectNumber opens. The phone is
                // stored as the digits 79161234567 and shown in the popup as "7 (916) 123-4567".
                NativeDialogs.Instance.QueueAnswer(Constants.DialogOkayButton, "+7 916 123-45-67");
                cashier.CashIn.OnSelectNumber();
                EngineHost.RunFrames(2);
                // Toggle 2 with QIWI's presets is 2000.
                CashierScene.Tap(cashier.CashIn.sumsToggles[2]);
                cashier.CashIn.OnConfirmPayment();
                Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<QiwiPopupController>() != null));
                EngineHost.RunFrames(2);
                var qiwi = Object.FindObjectOfType<QiwiPopupController>();
                Assert.Equal(StringUtil.FormatMoney(2000, true), qiwi.sumLabel.text);
                Assert.Equal("7 (916) 123-4567", qiwi.phoneNumberLabel.text);
                var invoice = server.CashierOperations.Last();
                // Comparing object arrays uses Equals on boxed values, and a boxed int never
                // equals a boxed double, so 2000d has the double type the operation's Sum is
                // compared with.
                Assert.Equal(new object[] { "qiwi", 2000d, "79161234567", "new" }, new object[] { invoice.Method, invoice.Sum, invoice.Number, invoice.Status });
                // The phone is one of the player's, so the account keeps it.
                Assert.Contains("79161234567", user.Mobiles);

                // Mobile: the same phone, 300; the SMS dialog opens the SMS folder.
                CashierScene.Tap(cashier.CashInMethod(PaymentType.Mobile));
                CashierScene.Tap(cashier.CashIn.sumsToggles[1]);
                cashier.CashIn.OnConfirmPayment();
                Assert.True(EngineHost.RunUntil(() => EngineHost.OpenedUrls.Contains("sms:")));
                Assert.Equal(Constants.MobileBillingSuccessMessage, CashierScene.LastDialog.Message);
                var payment = server.CashierOperations.Last();
                Assert.Equal(new object[] { "mk", 300d, "79161234567" }, new object[] { payment.Method, payment.Sum, payment.Number });
            }
        }

        // The player enters the sum and his phone on the withdrawal tab: a new phone is typed in,
        // a saved one is picked (the picker's first entry).
        private static void EnterPayout(CashierScene cashier, int sum, string newPhone = null)
        {
            // Answers are consumed in order. The first goes to the sum prompt, and the second,
            // queued only for a new phone, goes to the requisites prompt.
            NativeDialogs.Instance.QueueAnswer(Constants.DialogOkayButton, sum.ToString());
            cashier.CashOut.OnEnterSum();
            EngineHost.RunFrames(2);
            if (newPhone != null)
            {
                NativeDialogs.Instance.QueueAnswer(Constants.DialogOkayButton, newPhone);
            }
            cashier.CashOut.OnEnterRequsites();
            EngineHost.RunFrames(2);
        }

        [Fact]
        public void WithdrawalIsRecordedPendingAndShownInTheHistory()
        {
            // The sum prompt's text, so that it shows the range.
            using (var server = StartServer(s => s.Texts["const_CashboxEnterOtherSumMessage"] = new[] { "{0} - {1}", "{0} - {1}" }))
            {
                var user = CashierScene.ReadyUser(server);
                var cashier = CashierScene.Open();
                cashier.SwitchTo("CashOutContainer");

                CashierScene.Tap(cashier.CashOutMethod(PaymentType.QIWI));
                EnterPayout(cashier, 300, "9161234567");
                // The sum prompt gives QIWI's range, up to the balance.
                Assert.Equal(StringUtil.FormatMoney(100, true) + " - " + StringUtil.FormatMoney(1000, true), NativeDialogs.Instance.Shown[0].Message);
                Assert.True(cashier.CashOut.applyButton.isEnabled);
                cashier.CashOut.OnApplyClick();

                // After apply, the cashier switches itself to the history tab and the new
                // withdrawal appears as its one row.
                Assert.True(EngineHost.RunUntil(() => cashier.Cashbox.HistoryContainer.activeSelf && cashier.Rows.Count == 1));
                Assert.Contains(NativeDialogs.Instance.Shown, d => d.Message == Constants.CashboxMessageOutSuccess);
                var payout = Assert.Single(server.CashierOperations);
                Assert.Equal(new object[] { false, "qiwi", 300d, "79161234567", "new" }, new object[] { payout.IsDeposit, payout.Method, payout.Sum, payout.Number, payout.Status });
                // 1000 minus the 300 withdrawn is 700, which the server holds back while the
                // withdrawal is pending.
                Assert.Equal(700, user.RealBalance);
                Assert.True(cashier.Rows[0].cancelButton.activeSelf);
                Assert.Equal(StringUtil.FormatMoney(700, false), cashier.TopBar.BalanceLabel.text);
            }
        }

        [Fact]
        public void RefusedWithdrawalsShowTheirMessageAndHoldNothing()
        {
            using (var server = StartServer())
            {
                // The user starts with an unconfirmed e-mail and an empty profile.
                var user = CashierScene.ReadyUser(server, emailConfirmed: false, profileFilled: false);
                var cashier = CashierScene.Open();
                cashier.SwitchTo("CashOutContainer");
                CashierScene.Tap(cashier.CashOutMethod(PaymentType.QIWI));

                // No profile: apply stays off and the form says why.
                EnterPayout(cashier, 300, "9161234567");
                Assert.False(cashier.CashOut.applyButton.isEnabled);
                Assert.Equal(Constants.ProfileNotFilled, cashier.CashOut.profileFilledLabel.text);

                // Profile filled, e-mail not confirmed: the server refuses.
                CashierScene.ReadyUser(server, emailConfirmed: false);
                EnterPayout(cashier, 300);
                Assert.Equal(Constants.EmailNotConfirmed, cashier.CashOut.emailConfirmLabel.text);
                Assert.True(cashier.CashOut.applyButton.isEnabled);
                // The server's refusal reaches the player as a toast, which ToastAfter captures
                // after the apply click.
                Assert.Equal("Для вывода подтвердите e-mail", CashierScene.ToastAfter(cashier.CashOut.OnApplyClick));

                Assert.DoesNotContain(NativeDialogs.Instance.Shown, d => d.Message == Constants.CashboxMessageOutSuccess);
                Assert.Empty(server.CashierOperations);
                Assert.Equal(1000, user.RealBalance);
            }
        }

        [Fact]
        public void CardholderIsRefusedUnlessTheWholeNameIsLatinWords()
        {
            using (var server = StartServer())
            {
                CashierScene.ReadyUser(server);
                var cashier = CashierScene.Open();
                cashier.SwitchTo("CashOutContainer");

                // By card (the tab's first method): a name with digits after it is refused and
                // the prompt, shown again, is cancelled; a plain name is taken.
                NativeDialogs.Instance.QueueAnswer(Constants.DialogOkayButton, "John Smith 123");
                NativeDialogs.Instance.QueueAnswer(Constants.DialogCancelButton);
                cashier.CashOut.OnEnterRequsites();
                EngineHost.RunFrames(3);
                Assert.Equal(string.Empty, cashier.CashOut.cardholderLabel.text);
                NativeDialogs.Instance.QueueAnswer(Constants.DialogOkayButton, "O'Brien Smith");
                cashier.CashOut.OnEnterRequsites();
                EngineHost.RunFrames(2);
                // The apostrophe is accepted and the name is stored upper-cased.
                Assert.Equal("O'BRIEN SMITH", cashier.CashOut.cardholderLabel.text);
            }
        }

        [Fact]
        public void HistoryPagesByFourAndCancellingAPendingWithdrawalReturnsTheSum()
        {
            using (var server = StartServer())
            {
                var user = server.Users.Last();
                // Four paid deposits and, newest, a pending withdrawal of 200 (held from the balance).
                var start = System.DateTime.UtcNow.AddHours(-1);
                // Four finished card deposits of 500 with ids 100 to 103 are inserted one minute
                // apart, then a pending QIWI withdrawal of 200 with id 104. The balance of 800 is
                // 1000 with those 200 held.
                lock (server.Sync)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        server.CashierOperations.Add(new GameServer.CashierOperation
                        {
                            Id = 100 + i, UserId = user.Id, IsDeposit = i < 4, Method = i < 4 ? "cc" : "qiwi",
                            Sum = i < 4 ? 500 : 200, Currency = user.Currency, Number = "79161234567",
                            Status = i < 4 ? "fin" : "new", Date = start.AddMinutes(i)
                        });
                    }
                    user.RealBalance = 800;
                }
                var cashier = CashierScene.Open();

                cashier.SwitchTo("HistoryContainer");
                // The tab asks for page 1 twice (RefreshHistory, RefreshPages); both are in before paging.
                Assert.True(EngineHost.RunUntil(() => Requests(server, "GET /cashier/fullhistory.json") == 3));
                // With four rows per page, five operations give 4 rows on page 1 and 1 on page 2,
                // hence TotalPages "2".
                Assert.Equal(4, cashier.Rows.Count);
                Assert.True(cashier.History.navigation.activeSelf);
                Assert.Equal("2", cashier.History.navigation.transform.Find("TotalPages").GetComponent<UILabel>().text);
                cashier.History.NextPage();
                Assert.True(EngineHost.RunUntil(() => cashier.Rows.Count == 1));
                Assert.Equal("2", cashier.History.navigation.transform.Find("CurrentPage").GetComponent<UILabel>().text);
                // Page 2 holds the oldest operation, id 100, because the list runs newest first.
                Assert.Equal("100", cashier.Rows[0].itemNumber.text);
                cashier.History.PreviousPage();
                Assert.True(EngineHost.RunUntil(() => cashier.Rows.Count == 4));

                // Rows[0] is the newest entry, the pending withdrawal with id 104, and it offers
                // cancel.
                var pending = cashier.Rows[0];
                Assert.Equal("104", pending.itemNumber.text);
                Assert.True(pending.cancelButton.activeSelf);
                pending.OnDeleteItem();

                // Cancelling returns the held 200: 800 + 200 = 1000.
                Assert.True(EngineHost.RunUntil(() => cashier.TopBar.BalanceLabel.text == StringUtil.FormatMoney(1000, false)));
                // The row stays in the list with its canceled status, and its cancel button is
                // hidden.
                Assert.True(EngineHost.RunUntil(() => cashier.Rows.Count == 4 && cashier.Rows[0].itemStatus.text == Constants.CashOutStatusCanceled));
                Assert.False(cashier.Rows[0].cancelButton.activeSelf);
                Assert.Equal("canceled", server.CashierOperations.Last().Status);
                Assert.Equal(1000, user.RealBalance);
            }
        }
    }
}
