/*
 * Drives the game client through settings, the support form, the operator chat, popups, the
 * received-bonus popup and the start of analytics, push and ads against an in-process server, then
 * checks both the client's widgets and the server's stored records. Most tests begin with Hall,
 * which runs the online start, registers a builder for each popup prefab the controllers load, and
 * assembles the hall's UI root. The prefab builders fill every field a controller reads, so the
 * controllers run as they do in the scene. Player input is given ahead of time: Say and Pick queue
 * an answer to the native prompt or picker, call the action that shows it, then run a frame.
 * Server records are read and written under the server's Sync lock, because the server handles
 * requests while frames run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Analytics;
using DalveRa;
using Facebook.Unity;
using Facebook.Unity.Settings;
using GameServer;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Security.Tests.Build;
using static Security.Tests.Game;

namespace Security.Tests
{
    /// <summary>
    /// J5 settings, J6 support form, J7 operator chat, J8 popups and J9 analytics, push and ads, for
    /// a player logged in to the game hall, and the error paths they rest on.
    /// </summary>
    public class ShellTests : IDisposable
    {
        /// <summary>
        /// The same constant keys the chat's prefab builder in Hall and every Open and Close of the
        /// chat, so they all stay in step.
        /// </summary>
        private const string Chat = "OnlineСhatPopup"; // with a Cyrillic "С", as the code names it

        /// <summary>
        /// xUnit builds a new instance of the class for each Fact, so each test gets its own server
        /// and no records carry over.
        /// </summary>
        private readonly StandInServer server = new StandInServer();

        public ShellTests()
        {
            // Started before any test body runs, since every test's first step reaches it.
            server.Start(0);
        }

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>
        /// The OK caption the client compares answers against; queued with an answer, it makes the
        /// client take a prompt's confirm branch.
        /// </summary>
        private static string Ok
        {
            get { return Constants.DialogOkayButton; }
        }

        [Fact]
        public void SettingsShowTheAccountKeepThePlayersChoicesAndSaveThePersonalData()
        {
            // Hall leaves the player in the hall with a fresh account, and GiveEmail gives that
            // account the e-mail the settings tab shows.
            ServerUser user = Hall();
            GiveEmail(user, "ivan@example.com");
            var settings = Open("Setting").GetComponent<SettingsController>();

            // Open runs one frame, so by now the controller's Start has filled these labels.
            Assert.Equal("Версия " + Session.SlotVariables.BuildVersion, settings.VersionLabel.text);
            Assert.Equal("Логин: " + user.Login, settings.LoginLabel.text);
            Assert.Equal("ivan@example.com", settings.EmailLabel.text);

            // Sound off from the top bar: the toggles show it once the app is back in focus.
            TopBar.Instance.ChangeSoundState();
            EngineHost.SendApplicationFocus(true);
            // A single switch on the top bar turns both music and sound off.
            Assert.Equal(new[] { false, false }, new[] { settings.MusicCheckbox, settings.SoundCheckbox }.Select(t => t.GetComponent<UIToggle>().value));
            Assert.Equal("sound_off", TopBar.Instance.soundButton.normalSprite2D.name);
            // Each Revert flips its setting once: music and sound go back on, notifications go
            // from on to off, and the change is recorded, which gives the four stored flags below.
            settings.RevertMusicState();
            settings.RevertSoundState();
            settings.RevertNotificationState();
            Assert.Equal(new[] { true, true, false, true },
                new[] { "isPlayMusic", "isPlaySound", "isShowNotification", "IsNotificationSettingChanged" }.Select(key => GamePrefs.GetBool(key)));
            // Turning sound back on in settings also restores the top bar's sound sprite.
            Assert.Equal("sound_on", TopBar.Instance.soundButton.normalSprite2D.name);

            // The page counter is one-based: one NextPage from the first page shows 2, and only
            // the second page object is active.
            settings.NextPage();
            Assert.Equal("2", settings.CurrentPageLabel.text);
            Assert.True(settings.EULAPages[1].activeSelf && !settings.EULAPages[0].activeSelf);
            // Setting the toggle's value does not enable the button by itself;
            // CheckAcceptAgreement reads the toggle and enables AcceptButton.
            settings.AcceptAgreementCheckbox.value = true;
            settings.CheckAcceptAgreement();
            Assert.True(settings.AcceptButton.isEnabled);
            settings.AcceptAgreement();
            Assert.True(GamePrefs.GetBool("isAcceptAgreement"));
            Assert.Equal("Принято", settings.AcceptLabel.text);

            // CopyLogin puts the text of the given label on the clipboard.
            settings.CopyLogin(settings.LoginLabel);
            Assert.Equal(user.Login, UniPasteBoard.GetClipBoardString());

            // Each answer is queued before the prompt opens, so the prompt returns at once with
            // that text, and the bound label shows it.
            Say(Ok, "Иван", () => settings.OnInputPopupWithCheck(settings.NameLabel));
            Say(Ok, "Петров", () => settings.OnInputPopupWithCheck(settings.SurnameLabel));
            // The date picker answers in Unix seconds. Midnight UTC on that day is stored on the
            // server as 1990-05-17, as the assertion below checks.
            Pick(new DateTimeOffset(1990, 5, 17, 0, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds(), settings.OpenDatePicker);
            // Step 2 opens only when step 1's required name, surname and birth date are filled.
            settings.GoToStep2();
            Assert.True(settings.FormStep2.activeSelf);
            // The country picker answers with an index into the sorted country list, so the index
            // is looked up rather than written as a number.
            Pick(Array.IndexOf(Session.GetSortedCountryList(), "Казахстан"), settings.ShowCountryPicker);
            Say(Ok, "Алматы", () => settings.OnInputPopupWithCheck(settings.TownLabel));
            // Ten digits are typed, and the saved mobile carries a leading 7, as the server record
            // below shows.
            Say(Ok, "9161234567", settings.ShowPhonePopup);
            Say(Ok, "050000", settings.ShowZipcodePopup);
            // The address uses the unchecked input call, since the checker lists it as a field
            // that may stay empty.
            Say(Ok, "ул. Абая, 1", () => settings.OnInputPopup(settings.AddressLabel));
            // Saving posts the profile, and the client answers the reply with a native message
            // box.
            settings.SaveForm();

            // The preloader stays up until the "saved" box is answered.
            Assert.True(EngineHost.RunUntil(() => !PopupManager.IsPopupOpened("SystemPreloader")));
            Assert.Contains(NativeDialogs.Instance.Shown, d => d.Message == Constants.NativeMessageSavedText);
            // The server writes its records while frames run, so they are read under its lock.
            lock (server.Sync)
            {
                // No gender toggle is touched, and the record holds "0".
                Assert.Equal(new[] { "Иван", "Петров", "1990-05-17", "0", "Казахстан", "Алматы", "79161234567", "050000", "ул. Абая, 1" },
                    new[] { user.FirstName, user.LastName, user.BirthDate, user.Sex, user.Country, user.City, user.Mobile, user.ZipCode, user.Address });
            }
        }

        [Fact]
        public void SupportFormSendsNameSubjectAndMessage()
        {
            // The support message carries the e-mail on the profile, not one typed into the form,
            // so the account is given one first.
            ServerUser user = Hall();
            GiveEmail(user, "ivan@example.com");
            var support = Open("SupportPopup").GetComponent<SupportController>();

            Say(Ok, "Иван", support.OnInputName);
            // Subject index 1 yields the technical-support subject asserted below; index 0, used
            // in the second send, yields the site-administration one.
            Pick(1, support.OnSubjectPicker);
            Say(Ok, "Не открывается слот, помогите", support.OnInputMessage);
            support.Send();

            // The success box's OK closes every popup.
            Assert.True(EngineHost.RunUntil(() => !PopupManager.IsOpenedPopupExist()));
            // Single also proves that one Send posted exactly one message.
            SupportMessage sent = server.SupportMessages.Single();
            Assert.Equal(new[] { "Иван", "ivan@example.com", "Вопрос технической службе поддержки", "Не открывается слот, помогите" },
                new[] { sent.Name, sent.Email, sent.Subject, sent.Text });

            // The form opens again from its prefab and sends again.
            support = Open("SupportPopup").GetComponent<SupportController>();
            Say(Ok, "Иван", support.OnInputName);
            Pick(0, support.OnSubjectPicker);
            Say(Ok, "Спасибо, слот открылся", support.OnInputMessage);
            support.Send();
            Assert.True(EngineHost.RunUntil(() => !PopupManager.IsOpenedPopupExist()));
            // The second message is stored after the first, hence index 1.
            Assert.Equal("Вопрос администрации сайта", server.SupportMessages[1].Subject);
        }

        [Fact]
        public void NewPlayersGiveTheirEmailInTheRegistrationPopupFromSettingsTheCashierAndTheSupportForm()
        {
            // Settings show the new e-mail; the account has it, not yet confirmed.
            ServerUser user = Hall();
            // The account has no e-mail yet, so the e-mail action opens the registration popup,
            // and Register answers it.
            var settings = Open("Setting").GetComponent<SettingsController>();
            Register("ivan@example.com", settings.ShowEmailPopup);
            Assert.Equal("ivan@example.com", settings.EmailLabel.text);
            // After registration the address is stored but stays unconfirmed.
            Assert.Equal(new object[] { "ivan@example.com", false }, new object[] { user.Email, user.EmailConfirmed });

            // On another new device the card payment goes on to the provider's page.
            Game.StartOnline(server);
            // Hall is not run on this start, and the cashier's confirm opens the registration
            // popup, so its prefab builder is set here.
            EngineHost.PrefabBuilders["Prefabs/Popup/RegistrationPopup"] = RegistrationPrefab;
            var cashier = CashierScene.Open();
            // The first confirm only asks for the e-mail; the call after registration goes on to
            // open the payment page.
            Register("petr@example.com", cashier.CashIn.OnConfirmPayment);
            cashier.CashIn.OnConfirmPayment();
            // Any opened URL counts here; the page address itself is not checked.
            Assert.True(EngineHost.RunUntil(() => EngineHost.OpenedUrls.Count > 0));

            // And on a third the support message goes with the new e-mail.
            Hall();
            var support = Open("SupportPopup").GetComponent<SupportController>();
            Say(Ok, "Анна", support.OnInputName);
            Say(Ok, "Не открывается слот, помогите", support.OnInputMessage);
            // Send with no e-mail on the account opens registration instead of sending; the Send
            // that follows delivers the message.
            Register("anna@example.com", support.Send);
            support.Send();
            // Waits on the server's count, because the success popup is not waited for here.
            Assert.True(EngineHost.RunUntil(() => server.SupportMessages.Count == 1));
            Assert.Equal("anna@example.com", server.SupportMessages[0].Email);
        }

        [Fact]
        public void ChatDeliversTheMessageAndTheHallKeepsTheOperatorsAnswerForTheHistory()
        {
            ServerUser user = Hall();
            // Opening the chat turns the screen to portrait; closing it turns the screen back to
            // landscape.
            var chat = Open(Chat).GetComponent<LivetexChatController>();
            Assert.Equal("Оператор онлайн", chat.operatorStatus.text);
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);

            chat.clientMessage.value = "Здравствуйте, не пришёл бонус";
            // The bubble shows its sending text at once, and shows its time only once the server
            // has answered.
            chat.Send();
            LivetexMessageController bubble = Bubbles(chat).Single();
            Assert.True(bubble.sendingText.gameObject.activeSelf);
            Assert.True(EngineHost.RunUntil(() => bubble.messageTime.gameObject.activeSelf));
            ChatMessage sent = server.ChatMessages.Single();
            Assert.Equal("Здравствуйте, не пришёл бонус", sent.Text);
            // The bubble's time is the server's creation time formatted by NumberUtil, and the
            // session keeps the message id as the last one seen.
            Assert.Equal(NumberUtil.FormatTime(sent.CreatedAt), bubble.messageTime.text);
            Assert.Equal(sent.Id, Session.LivetexLastMessageID);

            PopupManager.Close(Chat);
            // One frame lets the close finish before the orientation is checked.
            EngineHost.RunFrames(1);
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
            // The answer arrives while the chat is closed, so only the hall's check can pick it
            // up.
            server.OperatorSays(user, "Бонус начислен");
            // The hall's background check (every 10 s while the chat is closed) stores the answer.
            Assert.True(EngineHost.RunUntil(() => Session.LivetexMessageInfoList.Count == 2));
            // The session holds both messages and flags the hall's new-message button.
            Assert.True(Session.IsShowNewLivetexMessageButton);

            chat = Open(Chat).GetComponent<LivetexChatController>();
            // The reopened chat draws both stored messages from the session.
            Assert.True(EngineHost.RunUntil(() => Bubbles(chat).Count == 2));
            // While it is open the chat polls for new messages too.
            server.OperatorSays(user, "Что-нибудь ещё?");
            Assert.True(EngineHost.RunUntil(() => Bubbles(chat).Count == 3));
            // The order follows the conversation: the client's message first, then the two
            // operator answers.
            Assert.Equal(new[] { "ClientMessage:Здравствуйте, не пришёл бонус", "OperatorMessage:Бонус начислен", "OperatorMessage:Что-нибудь ещё?" },
                Bubbles(chat).Select(b => b.name + ":" + b.messageText.text));
        }

        [Fact]
        public void PopupsOpenOneAtATimeStackThePreloaderOnTopAndClose()
        {
            Hall();
            // The hall's UI root receives the buttons these steps add.
            GameObject hall = GameObject.Find(Constants.SettingsUIRoot2D);
            // Buttons are added by hand and clicked through SendMessage("OnClick"), the way NGUI
            // delivers a tap.
            var bankrupt = Add<OpenPopup>(hall, "BankruptButton");
            bankrupt.popupName = "Bankrupt";
            var settings = Add<OpenPopup>(hall, "SettingsButton");
            settings.popupName = "Setting";
            var coin = Add<BankruptCoin>(hall, "TopUp");
            coin.Background = Add<UISprite>(coin.gameObject, "Background").gameObject;

            // Two clicks arrive in one frame, and only the first popup opens; the settings popup
            // is not opened while it is up.
            bankrupt.SendMessage("OnClick");
            settings.SendMessage("OnClick");
            EngineHost.RunFrames(2);
            GameObject popup = Opened("Bankrupt");
            var controller = popup.GetComponent<BankruptPopupController>();
            Assert.False(PopupManager.IsPopupOpened("Setting"));
            // With real money on the account the real container shows, and the fun amount label is
            // filled all the same.
            Assert.True(controller.RealContainer.activeSelf && !controller.FunContainer.activeSelf);
            Assert.Equal("2000", controller.FunBankruptLabel.text);
            // The top-up background stays hidden while the balance is above zero.
            Assert.False(coin.Background.activeSelf);

            // Both prefabs are built with depth 50, so the greater depth asserted here comes from
            // opening the preloader on top.
            PopupManager.OpenSystemPopup();
            Assert.True(Opened("SystemPreloader").GetComponent<UIWidget>().depth > popup.GetComponent<UIWidget>().depth);
            // Closing the preloader leaves the bankrupt popup as the open one, and the session
            // still marks a popup as shown.
            PopupManager.CloseSystemPopup();
            Assert.Equal("Bankrupt", PopupManager.GetOpenedPopupName());
            Assert.True(Session.IsPopupShowed);
            // The ClosePopup component on the Close child takes the click and leaves no popup
            // open.
            popup.transform.Find("Close").SendMessage("OnClick");
            Assert.False(PopupManager.IsOpenedPopupExist());

            // With no money left the top-up shows, and the bankrupt popup leads to the cashier.
            lock (server.Sync)
            {
                // The balance drops on the server only; GetBalance makes the client fetch it.
                server.Users.Single().RealBalance = 0;
            }
            ServerHelper.GetBalance();
            Assert.True(EngineHost.RunUntil(() => coin.Background.activeSelf));
            bankrupt.SendMessage("OnClick");
            // The preloader is up when the popup opens the cashier; OpenCashier leaves only the
            // cash box open.
            PopupManager.OpenSystemPopup();
            EngineHost.RunFrames(1);
            Opened("Bankrupt").GetComponent<BankruptPopupController>().OpenCashier();
            Assert.Equal(new[] { false, false, true },
                new[] { "Bankrupt", "SystemPreloader", Constants.CashboxPopup }.Select(PopupManager.IsPopupOpened));
        }

        [Fact]
        public void ReceivedBonusPopupShowsTheBonusThatTheNextSpinBrings()
        {
            // Texts hold one entry per language, and the assertion expects the Russian format with
            // the bonus's name put in for {0}.
            server.Texts["popup_get_bonus_text"] = new[] { "You got the bonus \"{0}\"", "Вы получили бонус «{0}»" };
            // Hall is not run for the slot scene, so the bonus popup's builder is registered here.
            SlotController slot = SlotScene.OpenOnline(server, "moneygame", root => SlotScene.Add<ReelsDecor>(root));
            EngineHost.PrefabBuilders["Prefabs/Popup/GetBonusPopup"] = GetBonusPrefab;

            // The server gives the player a bonus (as after a deposit); the next spin's reply brings it as bonus_up.
            lock (server.Sync)
            {
                // The bonus is chosen by its system name; Single fails the test unless the account
                // has exactly one such bonus.
                server.Users.Single().Bonuses.Single(b => b.SysName == "qiwi_ps").Obtained = true;
            }
            server.NextReels = SlotScene.LosingReels();
            slot.SpinTouch();
            // Once the round's win is shown, the slot shows the bonus.
            Assert.True(EngineHost.RunUntil(() => PopupManager.IsPopupOpened("GetBonusPopup")));
            // One more frame lets the popup's Start fill its labels.
            EngineHost.RunFrames(1);
            var received = Opened("GetBonusPopup").GetComponent<GetBonusPopupController>();
            Assert.Equal("Вы получили бонус «Бонус QIWI»", received.textLabel.text);
            // The sum is compared with the client's own money format, so the test does not depend
            // on its separators.
            Assert.Equal(50.0.FormatMoney(), received.sumLabel.text);
            // The session's received bonus is cleared once it is shown.
            Assert.Null(Session.ReceivedBonus);
            received.Close();
            Assert.False(PopupManager.IsPopupOpened("GetBonusPopup"));
        }

        [Fact]
        public void AnalyticsPushAndAdsStartAndTheInstallReferrerReachesTheAccount()
        {
            // Passing the same data folder to both starts keeps the stored prefs, as on one
            // device; a start without it acts as a new device.
            string data = Game.NewDataFolder();
            Game.StartOnline(server, data);
            ServerUser user = server.Users.Single();
            Assert.Equal("YOUR_APPSFLYER_DEV_KEY", AppsFlyer.DevKey);
            Assert.Equal(server.Properties["OSAppKey"], OneSignal.AppId);
            // Push tags and the Facebook SDK come up over several frames, so the test runs frames
            // until both are ready.
            Assert.True(EngineHost.RunUntil(() => OneSignal.Tags.ContainsKey("user_id") && FB.IsInitialized));
            Assert.Equal(user.Id.ToString(), OneSignal.Tags["user_id"]);
            Assert.Equal(new[] { server.Properties["FBAppID"] }, FacebookSettings.AppIds);
            // App activation is logged exactly once in this start.
            Assert.Equal(1, FB.ActivateAppCount);
            // Unity Ads start in demo mode only (StartTests sees them start there).
            Assert.Null(Advertisement.GameId);

            // AppsFlyer reports a non-organic install once the account exists ...
            string campaign = Convert.ToBase64String(Encoding.UTF8.GetBytes("partner42"));
            GameObject.Find("AppsFlyerTrackerCallbacks").GetComponent<AppsFlyerTrackerCallbacks>()
                .didReceiveConversionData("{\"af_status\":\"Non-organic\",\"campaign\":\"" + campaign + "\",\"clickid\":\"click-777\"}");
            // Both values wait in prefs until a login can send them.
            Assert.Equal("partner42", GamePrefs.GetString(Constants.SettingsGoogleReferrer));
            Assert.Equal("click-777", GamePrefs.GetString(Constants.SettingsRealTransactionId));
            // ... and the next login hands both to the account.
            Game.StartOnline(server, data);
            // The second start on the same data folder reads the prefs and sends both values; the
            // session flags mark each update as done.
            Assert.True(EngineHost.RunUntil(() => Session.IsReferrerUpdated && Session.IsTrIdUpdated));
            lock (server.Sync)
            {
                Assert.Equal(new[] { "partner42", "click-777" }, new[] { user.Referrer, user.TransactionId });
            }

            // A deposit sends one rich event with currency, revenue and quantity 1, plus one plain
            // Deposit_first event, as asserted below.
            AppsFlyerController.LogDeposit("RUB", 500, 0);
            KeyValuePair<string, Dictionary<string, string>> deposit = AppsFlyer.RichEvents.Single();
            Assert.Equal("Deposit", deposit.Key);
            Assert.Equal(new[] { "RUB", "500", "1" }, new[] { deposit.Value["af_currency"], deposit.Value["af_revenue"], deposit.Value["af_quantity"] });
            Assert.Equal(new KeyValuePair<string, string>("Deposit_first", "true"), AppsFlyer.Events.Single());

            // An install on another device whose campaign is "None" stores no referrer, but its click id.
            Game.StartOnline(server);
            GameObject.Find("AppsFlyerTrackerCallbacks").GetComponent<AppsFlyerTrackerCallbacks>()
                .didReceiveConversionData("{\"af_status\":\"Non-organic\",\"campaign\":\"None\",\"clickid\":\"click-888\"}");
            Assert.Equal(string.Empty, GamePrefs.GetString(Constants.SettingsGoogleReferrer));
            Assert.Equal("click-888", GamePrefs.GetString(Constants.SettingsRealTransactionId));
        }

        // ---- The error paths the jobs rest on ----

        [Fact]
        public void BlankRequiredFieldsShowTheirErrorAndNothingIsSaved()
        {
            Hall();
            var settings = Open("Setting").GetComponent<SettingsController>();
            // Only the name is filled, so step 1 still lacks the surname and the birth date.
            Say(Ok, "Иван", () => settings.OnInputPopupWithCheck(settings.NameLabel));

            // GoToStep2 stays on step 1 and marks each missing required field with its warning
            // icon and the bad background sprite.
            settings.GoToStep2();
            Assert.True(settings.FormStep1.activeSelf && !settings.FormStep2.activeSelf);
            Assert.Equal(new[] { false, true, true }, new[] { settings.NameLabel, settings.SurnameLabel, settings.BirthDateLabel }
                .Select(field => field.transform.Find("WarningIcon").GetComponent<UISprite>().enabled));
            Assert.Equal("textfields_anketa_bad", settings.SurnameLabel.transform.Find("Background").GetComponent<UISprite>().spriteName);

            // Saving from step 1 also checks step 2's required fields: the phone is flagged and no
            // profile POST reaches the server.
            settings.SaveForm();
            // Twenty frames give any request time to go out before the count is read.
            EngineHost.RunFrames(20);
            Assert.True(settings.PhoneLabel.transform.Find("WarningIcon").GetComponent<UISprite>().enabled);
            Assert.Equal(0, Requests(server, "POST /v2/user/data.json"));
        }

        [Fact]
        public void SupportAsksAPlayerWithoutEmailToRegisterAndRefusesATakenEmailAndAShortMessage()
        {
            ServerUser user = Hall();
            lock (server.Sync)
            {
                // A second account that already holds an address lets the server refuse that
                // address as taken.
                server.Users.Add(new ServerUser { Id = 99, Login = "other", Email = "petr@example.com" });
            }
            var support = Open("SupportPopup").GetComponent<SupportController>();
            // Send with no e-mail on the account opens registration, typed as the support kind.
            support.Send();
            Assert.True(PopupManager.IsPopupOpened("RegistrationPopup"));
            Assert.Equal(RegistrationType.Support, Session.RegistrationPopupType);
            // An empty answer sends nothing; another account's e-mail is refused with the server's
            // message, and the popup stays.
            var registration = Opened("RegistrationPopup").GetComponent<RegistrationPopupController>();
            // A blank answer sends no request, so the one request counted below is the taken
            // address alone.
            Say(Ok, " ", registration.OnInputEmail);
            // ToastAfter returns the toast text that the action leads to, here the server's
            // refusal.
            Assert.Equal("Этот e-mail уже зарегистрирован", CashierScene.ToastAfter(() => Say(Ok, "petr@example.com", registration.OnInputEmail)));
            Assert.True(PopupManager.IsPopupOpened("RegistrationPopup"));
            Assert.Equal(1, Requests(server, "POST /v2/user/email.json"));
            // The player's account still has no e-mail after the refusal.
            Assert.Null(user.Email);
            PopupManager.Close("RegistrationPopup");

            GiveEmail(user, "ivan@example.com");
            Say(Ok, "Иван", support.OnInputName);
            // Under 11 characters the message is refused and asked for again; the player cancels.
            NativeDialogs.Instance.QueueAnswer(Ok, "Помогите!");
            NativeDialogs.Instance.QueueAnswer(Constants.DialogCancelButton);
            // The queued answers are the short message and then Cancel when the prompt shows
            // again, hence two prompts for the message field.
            support.OnInputMessage();
            EngineHost.RunFrames(2);
            Assert.Equal(2, NativeDialogs.Instance.Shown.Count(d => d.Message == Constants.SupportMessageField));
            // Send then flags the empty message field and posts nothing.
            support.Send();
            EngineHost.RunFrames(20);
            Assert.Equal("textfields_anketa_bad", support.MessageInputTransform.Find("Background").GetComponent<UISprite>().spriteName);
            Assert.Equal(0, Requests(server, "POST /support/message.json"));
        }

        [Fact]
        public void FailedChatMessageShowsTheErrorAndResendDeliversIt()
        {
            Hall();
            // The server's chat is switched off, so the first send fails.
            server.ChatAvailable = false;
            var chat = Open(Chat).GetComponent<LivetexChatController>();
            chat.clientMessage.value = "Алло?";
            chat.Send();
            LivetexMessageController bubble = Bubbles(chat).Single();
            // A failed send shows the bubble's resend button.
            Assert.True(EngineHost.RunUntil(() => bubble.resendButton.gameObject.activeSelf));
            Assert.Empty(server.ChatMessages);

            server.ChatAvailable = true;
            // ReSend posts the same bubble again, and the session stores the message under the
            // server's id.
            bubble.ReSend();
            Assert.True(EngineHost.RunUntil(() => bubble.messageTime.gameObject.activeSelf));
            Assert.Equal("Алло?", server.ChatMessages.Single().Text);
            Assert.Equal(server.ChatMessages.Single().Id, Session.LivetexMessageInfoList.Keys.Single());
        }

        [Fact]
        public void RequestWithoutNetworkOpensTheLostConnectionPopupInsteadOfThePreloader()
        {
            ServerUser user = Hall();
            GiveEmail(user, "ivan@example.com");
            var support = Open("SupportPopup").GetComponent<SupportController>();
            Say(Ok, "Иван", support.OnInputName);
            Say(Ok, "Не открывается слот, помогите", support.OnInputMessage);

            // Reachability is checked before the request: with none, the lost-connection popup
            // shows instead of the preloader.
            EngineHost.InternetReachability = NetworkReachability.NotReachable;
            support.Send();
            EngineHost.RunFrames(20);
            Assert.True(PopupManager.IsPopupOpened("LostConnection"));
            Assert.False(PopupManager.IsPopupOpened("SystemPreloader"));
            Assert.Equal(0, Requests(server, "POST /support/message.json"));
        }

        // ---- What the scene and the prefabs hold, built as the engine would ----

        /// <summary>
        /// The online start up to the hall, then what the Gamehall scene holds for these jobs: the
        /// popup panel, the top bar (AddTopBar loads it) and the chat's background check; and the
        /// popups' prefabs. Gives the player's account on the server.
        /// </summary>
        private ServerUser Hall()
        {
            // StartOnline leaves the client logged in, and the scene objects below are built on
            // top of it.
            Game.StartOnline(server);
            // Builders are keyed by Resources path; the client loads these paths when it opens a
            // popup or the top bar.
            EngineHost.PrefabBuilders["Prefabs/Common/TopContainer"] = TopBarPrefab;
            EngineHost.PrefabBuilders["Prefabs/Popup/Setting"] = SettingsPrefab;
            EngineHost.PrefabBuilders["Prefabs/Popup/SupportPopup"] = SupportPrefab;
            EngineHost.PrefabBuilders["Prefabs/Popup/" + Chat] = ChatPrefab;
            EngineHost.PrefabBuilders["Prefabs/Popup/Bankrupt"] = BankruptPrefab;
            EngineHost.PrefabBuilders["Prefabs/Popup/GetBonusPopup"] = GetBonusPrefab;
            // The preloader needs only a widget with a depth, for the depth comparison in the
            // popup test.
            EngineHost.PrefabBuilders["Prefabs/Popup/SystemPreloader"] = go => go.AddComponent<UIWidget>().depth = 50;
            EngineHost.PrefabBuilders["Prefabs/Popup/RegistrationPopup"] = RegistrationPrefab;

            var root = new GameObject(Constants.SettingsUIRoot2D);
            // The root stays inactive while components are added, so Unity runs their Awake only
            // when the root is activated with all of them in place.
            root.SetActive(false);
            Add<PopupManager>(root, Constants.PopupPanelName);
            // The top bar height is set before activation, and AddTopBar loads the top bar prefab.
            Add<AddTopBar>(root, "Top").realTopBarHeight = 80;
            // The chat check sits on the hall's root, so it runs only while the hall is up.
            root.AddComponent<LivetexCheckMessageController>();
            root.SetActive(true);
            // The popup list is static; a new process starts with none open.
            PopupManager.CloseAllPopups();
            EngineHost.RunFrames(1);
            // The newest account on the server is the player's, since each start on a new device
            // adds its own.
            return server.Users.Last();
        }

        private static void TopBarPrefab(GameObject go)
        {
            go.AddComponent<UIWidget>();
            var bar = go.AddComponent<TopBar>();
            bar.BalanceLabel = Add<UILabel>(go, "Balance");
            bar.soundButton = Add<UIButton>(go, "Sound");
            // The settings test reads the normal sprite's name: sound_on while sound plays,
            // sound_off after the top bar turns it off.
            bar.soundButton.normalSprite2D = Resources.Load<Sprite>("Sprites/sound_on");
            bar.soundButton.disabledSprite2D = Resources.Load<Sprite>("Sprites/sound_off");
        }

        /// <summary>
        /// Tabs: general (toggles, version, login, e-mail), the profile form in two steps, the
        /// agreement's three pages. Step 1 needs name, surname and birth date; step 2 country, town
        /// and phone.
        /// </summary>
        private static void SettingsPrefab(GameObject go)
        {
            var s = go.AddComponent<SettingsController>();
            var checker = go.AddComponent<SettingsFieldsChecker>();
            GameObject general = Child(go, "General");
            GameObject form = Child(go, "Profile", false);
            // The tag marks the profile tab among the three in ActiveTabList.
            form.tag = "FormActiveTab";
            GameObject agreement = Child(go, "Agreement", false);
            // Tab order is general, profile, agreement.
            s.ActiveTabList = new List<GameObject> { general, form, agreement };
            s.MusicCheckbox = Add<UIToggle>(general, "Music").gameObject;
            s.SoundCheckbox = Add<UIToggle>(general, "Sound").gameObject;
            s.NotificationCheckbox = Add<UIToggle>(general, "Notification").gameObject;
            s.VersionLabel = Add<UILabel>(general, "Version");
            s.LoginLabel = Add<UILabel>(general, "Login");
            s.EmailLabel = Add<UILabel>(general, "Email");
            s.Language = Child(general, "Language");

            s.FormStep1 = Child(form, "Step1");
            s.FormStep2 = Child(form, "Step2", false);
            // Field returns the tap label and hands back the input through out, so one call sets
            // both of the controller's fields.
            s.NameLabel = Field(s.FormStep1, "Name", out s.NameInput);
            s.SurnameLabel = Field(s.FormStep1, "Surname", out s.SurnameInput);
            s.PatronymicContainer = Child(s.FormStep1, "PatronymicContainer");
            s.PatronymicLabel = Field(s.PatronymicContainer, "Patronymic", out s.PatronymicInput);
            s.BirthDateContainer = Child(s.FormStep1, "BirthDateContainer");
            s.BirthDateLabel = Field(s.BirthDateContainer, "BirthDate", out s.BirthDateInput);
            s.BirthDateContainerBurzh = Child(s.FormStep1, "BirthDateContainerBurzh");
            s.MaleToggle = Add<UIToggle>(s.FormStep1, "Male");
            s.FemaleToggle = Add<UIToggle>(s.FormStep1, "Female");
            // A shared group number makes the two gender toggles exclusive in NGUI.
            s.MaleToggle.group = s.FemaleToggle.group = 1;
            s.CountryPopup = Add<UIPopupList>(s.FormStep2, "Country");
            // The country has no input; its label is the popup list's first child, which Open
            // binds to the chosen value.
            s.CountryLabel = Label(s.CountryPopup.gameObject, "Country");
            s.TownLabel = Field(s.FormStep2, "Town", out s.TownInput);
            s.PhoneContainer = Child(s.FormStep2, "PhoneContainer");
            s.PhoneLabel = Field(s.PhoneContainer, "Phone", out s.PhoneInput);
            s.PhoneContainerBurzh = Child(s.FormStep2, "PhoneContainerBurzh");
            s.PostindexLabel = Field(s.FormStep2, "Postindex", out s.PostindexInput);
            s.AddressLabel = Field(s.FormStep2, "Address", out s.AddressInput);
            // Collected after every input exists, including those under inactive objects.
            s.UnityControls = go.GetComponentsInChildren<UIInput>(true).ToList();
            // Checked lists must be filled for their step; unchecked ones may stay empty.
            checker.CheckedInputList1 = Transforms(s.NameLabel, s.SurnameLabel, s.BirthDateLabel);
            checker.UncheckedInputList1 = Transforms(s.PatronymicLabel);
            checker.CheckedInputList2 = Transforms(s.CountryLabel, s.TownLabel, s.PhoneLabel);
            checker.UncheckedInputList2 = Transforms(s.PostindexLabel, s.AddressLabel);

            s.AcceptAgreementCheckbox = Add<UIToggle>(agreement, "Accept");
            s.AcceptButton = Add<UIButton>(agreement, "AcceptButton");
            s.AcceptLabel = Add<UILabel>(s.AcceptButton.gameObject, "Label");
            // Only the first page starts active, and NextPage moves which page is active.
            s.EULAPages = new List<GameObject> { Child(agreement, "Page1"), Child(agreement, "Page2", false), Child(agreement, "Page3", false) };
            s.CurrentPageLabel = Add<UILabel>(agreement, "CurrentPage");
            s.TotalPagesLabel = Add<UILabel>(agreement, "TotalPages");
            s.ScrollView = Add<UIScrollView>(agreement, "ScrollView");
        }

        private static void SupportPrefab(GameObject go)
        {
            var s = go.AddComponent<SupportController>();
            // The subject label is the list's first child, which Open binds to the chosen subject.
            s.SubjectsPopup = Add<UIPopupList>(go, "Subjects");
            s.CurrentSubject = Add<UILabel>(s.SubjectsPopup.gameObject, "Label");
            s.NameInputTransform = SupportInput(go, "Name");
            s.MessageInputTransform = SupportInput(go, "Message");
        }

        private static Transform SupportInput(GameObject parent, string name)
        {
            // The label is the input's first child, so Open binds it to the input's value; the
            // tests read the background for the error sprite.
            var input = Add<UIInput>(parent, name + "Input");
            Add<UILabel>(input.gameObject, "Label");
            Add<UISprite>(input.gameObject, "Background");
            return input.transform;
        }

        private static void ChatPrefab(GameObject go)
        {
            var chat = go.AddComponent<LivetexChatController>();
            chat.parentContainer = go.AddComponent<UIWidget>();
            chat.operatorName = Add<UILabel>(go, "OperatorName");
            chat.operatorStatus = Add<UILabel>(go, "OperatorStatus");
            chat.clientMessage = Add<UIInput>(go, "ClientMessage");
            chat.containerWidget = Add<UIWidget>(go, "Messages");
            // Messages sit in a table inside a scroll panel, and Bubbles reads them from the
            // table's object.
            chat.subPanel = Add<UIPanel>(chat.containerWidget.gameObject, "ScrollPanel");
            chat.tableWidget = Add<UIWidget>(chat.subPanel.gameObject, "Table");
            chat.tableWidget.gameObject.AddComponent<UITable>();
            chat.messageContainer = chat.tableWidget.gameObject;
            // Each bubble kind gets its own Resources path, registered and loaded at once.
            chat.clientMsgPrefab = BubblePrefab("ClientMessage");
            chat.operatorMsgPrefab = BubblePrefab("OperatorMessage");
            chat.closeMsgPrefab = BubblePrefab("CloseMessage");
        }

        private static GameObject BubblePrefab(string name)
        {
            string path = "Prefabs/Livetex/" + name;
            // The builder runs when the path is loaded, so the loaded object already carries all
            // the bubble's parts.
            EngineHost.PrefabBuilders[path] = go =>
            {
                var bubble = go.AddComponent<LivetexMessageController>();
                bubble.messageContainerWidget = go.AddComponent<UIWidget>();
                bubble.messageText = Add<UILabel>(go, "Text");
                bubble.sendingText = Add<UILabel>(go, "Sending");
                bubble.messageTime = Add<UILabel>(go, "Time");
                bubble.resendButton = Add<UIButton>(go, "Resend");
                bubble.messageBackground = Add<UI2DSprite>(go, "Background");
            };
            // The untyped Load returns Object, hence the cast.
            return (GameObject)Resources.Load(path);
        }

        private static void BankruptPrefab(GameObject go)
        {
            // Depth 50, the same as the preloader's builder.
            go.AddComponent<UIWidget>().depth = 50;
            var bankrupt = go.AddComponent<BankruptPopupController>();
            bankrupt.FunContainer = Child(go, "Fun");
            bankrupt.FunBankruptLabel = Add<UILabel>(bankrupt.FunContainer, "Money");
            bankrupt.RealContainer = Child(go, "Real");
            // The test's close click goes to this child's ClosePopup.
            Add<ClosePopup>(go, "Close");
        }

        private static void RegistrationPrefab(GameObject go)
        {
            // The controller alone is enough, since the e-mail comes from a native prompt rather
            // than a field.
            go.AddComponent<RegistrationPopupController>();
        }

        private static void GetBonusPrefab(GameObject go)
        {
            var received = go.AddComponent<GetBonusPopupController>();
            received.textLabel = Add<UILabel>(go, "Text");
            received.sumLabel = Add<UILabel>(go, "Sum");
        }

        // ---- Helpers ----

        /// <summary>
        /// Opens the popup as its button does (PopupManager.Open), and ties each input and popup
        /// list of the new popup to the label under it that shows its value, as NGUI's UIInput.label
        /// and the list's label binding in the prefab do; then lets Start run.
        /// </summary>
        private static GameObject Open(string name)
        {
            PopupManager.Open(name);
            GameObject popup = Opened(name);
            foreach (UIInput input in popup.GetComponentsInChildren<UIInput>(true))
            {
                // An input gets a binding only when its first child is a label; the form fields
                // and support inputs both place one there.
                UILabel label = input.transform.childCount > 0 ? input.transform.GetChild(0).GetComponent<UILabel>() : null;
                if (label != null)
                {
                    UIInput shown = input;
                    // Each change copies the value into the label, which the settings and support
                    // code read back.
                    EventDelegate.Add(shown.onChange, () => label.text = shown.value);
                }
            }
            foreach (UIPopupList list in popup.GetComponentsInChildren<UIPopupList>(true))
            {
                // Each popup list is expected to have a label as its first child, as every prefab
                // here builds one.
                UILabel label = list.transform.GetChild(0).GetComponent<UILabel>();
                UIPopupList shown = list;
                EventDelegate.Add(shown.onChange, () => label.text = shown.value);
            }
            // One frame runs Start on the new components before the caller reads them.
            EngineHost.RunFrames(1);
            return popup;
        }

        private static GameObject Opened(string name)
        {
            // Popups are children of the popup manager named after the popup; when none is found
            // the result is null.
            Transform popup = PopupManager.Instance.transform.Find(name);
            return popup != null ? popup.gameObject : null;
        }

        /// <summary>
        /// The native prompt that open shows is answered with the button and text.
        /// </summary>
        private static void Say(string button, string text, Action open)
        {
            // The answer is queued before open, so the prompt can take it as soon as it shows.
            NativeDialogs.Instance.QueueAnswer(button, text);
            open();
            // One frame lets the answer's callback run.
            EngineHost.RunFrames(1);
        }

        /// <summary>
        /// The native picker that open shows is answered OK with the value.
        /// </summary>
        private static void Pick(long value, Action open)
        {
            NativePicker.Instance.QueueAnswer(value);
            open();
            EngineHost.RunFrames(1);
        }

        /// <summary>
        /// The screen's action opens the registration popup, and the player gives it the e-mail:
        /// runs until the popup has closed.
        /// </summary>
        private static void Register(string email, Action open)
        {
            open();
            // Fails the test if the action did not open registration.
            Assert.True(PopupManager.IsPopupOpened("RegistrationPopup"));
            Say(Ok, email, Opened("RegistrationPopup").GetComponent<RegistrationPopupController>().OnInputEmail);
            // Waits until the e-mail is accepted and the popup closes.
            Assert.True(EngineHost.RunUntil(() => !PopupManager.IsPopupOpened("RegistrationPopup")));
        }

        /// <summary>
        /// The account gets an e-mail and the client reloads the profile, as it does after an
        /// e-mail change.
        /// </summary>
        private void GiveEmail(ServerUser user, string email)
        {
            // Written under the lock like every server record; the client learns of it only by
            // reloading the profile.
            lock (server.Sync)
            {
                user.Email = email;
            }
            ServerHelper.GetUserProfile();
            // Waits until the session's profile holds the new e-mail.
            Assert.True(EngineHost.RunUntil(() => Session.UserData.Profile.UserContact.Email == email));
        }

        private static List<LivetexMessageController> Bubbles(LivetexChatController chat)
        {
            // Without the include-inactive flag, Unity finds only active bubbles.
            return chat.messageContainer.GetComponentsInChildren<LivetexMessageController>().ToList();
        }

        /// <summary>
        /// A form field: its input, and under it the label the player taps, with the warning icon,
        /// the background and the hidden label that names the field.
        /// </summary>
        private static GameObject Field(GameObject parent, string name, out UIInput input)
        {
            // The input is the parent, and its label goes under it as the first child, so Open
            // binds the two.
            input = Add<UIInput>(parent, name + "Input");
            return Label(input.gameObject, name);
        }

        private static GameObject Label(GameObject parent, string name)
        {
            GameObject label = Add<UILabel>(parent, name + "Label").gameObject;
            // The warning icon starts off, and the checker turns it on for a missing field.
            Add<UISprite>(label, "WarningIcon").enabled = false;
            Add<UISprite>(label, "Background");
            // The localization key is built from the field name in lower case: "BirthDate" gives
            // settings_field_birthdate.
            Add<UILocalize>(label, "HiddenInputLabel").key = "settings_field_" + name.ToLowerInvariant();
            return label;
        }

        private static List<Transform> Transforms(params GameObject[] objects)
        {
            // The checker's lists take transforms rather than GameObjects.
            return objects.Select(o => o.transform).ToList();
        }
    }
}
