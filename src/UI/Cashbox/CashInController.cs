/*
 * Drives the deposit screen of the cashbox. For each of the three payment types it keeps a
 * selected sum and a card or phone number, shows them on the toggles and the number label, and
 * sends a payment request when the user confirms. This state lives in three-element arrays indexed
 * by the PaymentType value. The last paid sum and the payment type are written back to the
 * session, so the tab can restore them when it opens again. Card payments may return a link that
 * is opened in a web view, and that view's result string comes back to OnVisaPaymentResponse;
 * mobile and QIWI payments finish inside the request callback itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DalveRa;
using Analytics;

namespace UI.Cashbox
{
    public class CashInController : BaseCashbox
    {   
        /// <summary>
        /// Toggles 0 to 4 hold the preset sums. Any toggle index at or above this count stands for
        /// the sum the user typed in.
        /// </summary>
        private const int DefaultSumsCount = 5;
        
        /// <summary>
        /// Selected toggle index for each payment type, indexed by (int)PaymentType. Every type
        /// starts on the second preset.
        /// </summary>
        private readonly int[] sumIndexes = { 1, 1, 1 };
        /// <summary>
        /// User-entered sum for each payment type. A value of 0 means no sum was entered, and the
        /// other-sum label then shows a prompt instead of an amount.
        /// </summary>
        private readonly int[] otherSums = new int[3];
        /// <summary>
        /// Chosen card or phone number for each payment type. An empty entry makes
        /// TogglePaymentType fill it from the session, and OnConfirmPayment refuses to pay with it.
        /// </summary>
        private readonly string[] numbers = new string[3];
        private PaymentType currentPaymentType;
        
        /// <summary>
        /// Indexed by (int)PaymentType, so the order of these toggles must match the enum values.
        /// </summary>
        public UIToggle[] PaymentTypeToggles;
        /// <summary>
        /// Only the first DefaultSumsCount entries get preset sums. The last entry is used as the
        /// other-sum toggle.
        /// </summary>
        public UIToggle[] sumsToggles;
        
        /// <summary>
        /// Preset sums per payment type and currency, picked by GetDefaultSums. Each array needs at
        /// least DefaultSumsCount values, because toggles read it by position.
        /// </summary>
        public int[] defaultSumsCreditCardUSD;
        public int[] defaultSumsCreditCardRUB;
        
        public int[] defaultSumsQiwiUSD;
        public int[] defaultSumsQiwiRUB;

        public int[] defaultSumsMobileUSD;
        public int[] defaultSumsMobileRUB;
        
        public GameObject cardNumberLabel;
        public GameObject phoneNumberLabel;
        
        public UILabel numberInput;
        
        public OpenUrlController paymentUrl;

        public BoxCollider applyCollider;

        /// <summary>
        /// Paired with the RemoveListener call in OnDestroy.
        /// </summary>
        private void Start()
        {
            EventMessenger.AddListener<int>(EventMessenger.EVENT_CLOSE_BONUS_POPUP, OnBonusPopupClosed);
        }

        public void Init()
        {
            // Opens on the payment type stored in the session, which OnDestroy writes when the
            // screen closes.
            TogglePaymentType(session.CashierInPaymentType);
        }
        
        public void OnSelectDefaultSum(string name)
        {
            // The toggle's name is parsed as its index, so sum toggles must be named with their
            // position. A non-numeric name makes Convert throw.
            ToggleSum(Convert.ToInt16(name));
        }

        public void OnSelectNumber()
        {
            // Card lists always contain the new-card entry, so only the phone branch can get an
            // empty list.
            var items = GetPickerItems();
            var title = IsCreditCard() ? Constants.DialogTitleLbl : Constants.DialogMobileTitleLbl;
            // Only the phone picker gets an add button, so the user can type a new number.
            var button = IsCreditCard() ? null : Constants.DialogAddButton;
            var type = (int)currentPaymentType;
            var number = numbers[type];
            
            if (IsCreditCard())
            {
                // IndexOf gives -1 when the stored number is not among the items.
                ShowPicker(items, Array.IndexOf(items, number), title, button);
            }
            else
            {
                if (items.Length == 0)
                {
                    // With no saved phones the picker would be empty, so the user is asked to
                    // enter a number instead.
                    ShowPhoneNumber();
                }
                else
                {
                    ShowNumberPicker(items, Array.IndexOf(items, number), title, button);
                }
            }
        }
        
        public void OnConfirmPayment()
        {
            // A user who still has to register is sent to the registration popup in billing mode,
            // and no payment is made.
            if(session.ShowRegisterPopup){
                session.RegistrationPopupType = RegistrationType.Billing;
                PopupManager.Open("RegistrationPopup");
                return;
            }
            
            var type = (int)currentPaymentType;
            var number = numbers[type];

            // An empty number means no card or phone was chosen, so the method stops before
            // disabling the button or opening the popup.
            if (String.IsNullOrEmpty(number))
            {
                PhoneUtils.ShowToast(Constants.CashboxSelectMobileErrorMessage, true);
                LogUtil.D(Constants.CashboxSelectMobileErrorMessage);
                return;
            }

            var index = sumIndexes[type];
            // A preset index reads the preset array, and the other-sum slot reads otherSums.
            // Example: index 2 with presets {100, 500, 1000, 3000, 5000} pays 1000, while index 5
            // pays the amount the user entered.
            var sum = index < DefaultSumsCount ? GetDefaultSums()[index] : otherSums[type];
            
            var settings = GetCashierSettings();

            // The confirm button stays disabled and the blocking popup stays open until the
            // callbacks below release them. Some callbacks only do so after a web view or a dialog
            // answers.
            applyCollider.enabled = false;
            PopupManager.OpenSystemPopup();
            
            if (IsCreditCard())
            {
                // The new-card entry is sent as a null card rather than as its label text.
                var request = new Server.Request.CashierPayCardRequest(settings.Action)
                {
                    Card = numbers[type].Equals(Constants.CashboxNewCard) ? null : numbers[type],
                    Currency = settings.DepositRange.Currency,
                    Sum =  sum
                };
                LogUtil.D("Start request url for webview...");

                ServerHelper.SendRequest<Server.Response.Cashier.CashierPayResponse>(request, response =>
                {
                    var url = response.Link;
                    
                    LogUtil.D(string.Format("Start request url [{0}] for webview...received", url));
                    
                    // A link means the payment page must be shown. Its outcome string reaches
                    // OnVisaPaymentResponse, and a load failure reaches OnVisaPaymentFailed.
                    if (!string.IsNullOrEmpty(url))
                    {
                        var paymentController = paymentUrl.GetComponent<OpenUrlController>();
                        paymentController.url = url;
                        paymentController.callback = OnVisaPaymentResponse;
                        paymentController.failedCallback = OnVisaPaymentFailed;
                        LogUtil.D("Start load webview...");
                        paymentController.OpenUrl();
                    }
                    else
                    {
                        // A response with no link is handled as a completed rebilling.
                        OnVisaPaymentResponse("re_bill_visa_ok"); 
                    }
                },
                error =>
                {
                    ShowError(error, request.GetType().Name);
                    // The popup is reopened to cover the settings refresh. After the refresh the
                    // tab is redrawn and the button enabled again.
                    PopupManager.OpenSystemPopup();
                    ServerHelper.GetCashierSettings(GetPaymentTypeAbbr(), () =>
                    {
                        RefreshPaymentTypeTab();
                        applyCollider.enabled = true;
                        PopupManager.CloseSystemPopup();
                    });
                });
            }
            else
            {
                // The phone is sent in the short form from StringUtil.ShortMobile. SaveNumber is
                // true when that number is already in the session's list.
                var request = new Server.Request.CashierPayMobileRequest(settings.Action)
                {
                    Number = StringUtil.ShortMobile(number),
                    Sum = sum,
                    SaveNumber = session.HasMobile(StringUtil.ShortMobile(number)),
                    Currency = settings.DepositRange.Currency
                };

                ServerHelper.SendRequest<Server.Response.Cashier.CashierPayResponse>(request, response =>
                {
                    // Bonuses, user info and history are refreshed in the background. The dialogs
                    // below do not wait for them.
                    ServerHelper.GetBonuses(() =>
                    {
                        ServerHelper.GetUserInfo(() =>
                        {
                            TopBar.Instance.Refresh(true);
                        });
                        ServerHelper.CashierFullHistory(1, () =>
                        {
                            NotificationCenter.Instance.CancelWelcomeNotif();
                        });
                    });

                    if (currentPaymentType.Equals(PaymentType.Mobile))
                    {
                        // Remembers the paid sum so that the next opening of this tab preselects
                        // it.
                        SaveOtherSum(PaymentType.Mobile, sum);
                        
                        var buttons = new[] { Constants.DialogSmsDirectoryButton, Constants.DialogCloseButton };

                        NativeDialogs.Instance.ShowMessageBox(Constants.TitleSuccess,
                            Constants.MobileBillingSuccessMessage,
                            buttons, false, button =>
                            {
                                PopupManager.CloseSystemPopup();
                                
                                if (button.Equals(Constants.DialogSmsDirectoryButton))
                                {
                                    PhoneUtils.OpenSmsDirectory();
                                }
                            });
                    }
                    else
                    {
                        // The sum and phone are stored in the session before QiwiPopup opens.
                        session.PaymentDetails = new PaymentDetails
                        {
                            Sum = sum,
                            PhoneNumber = number
                        };
                        
                        SaveOtherSum(PaymentType.QIWI, sum);

                        PopupManager.CloseSystemPopup();
                        PopupManager.Open("QiwiPopup");
                    }

                    // Redraws the tab from the session sums that were just saved.
                    RefreshPaymentTypeTab();
                    session.IsCashInDep = true;
                    applyCollider.enabled = true;
                },
                error =>
                {
                    ShowError(error, request.GetType().Name);
                    PopupManager.CloseSystemPopup();
                    applyCollider.enabled = true;
                });
            }
        }

        private void ShowError(Server.Response.ErrorData error, string requestType)
        {
            // With no field validation errors a generic server error is shown. Otherwise one
            // dialog opens for each validation message.
            if (error.ValidationErrDesc == null)
            {
                NativeDialogs.Instance.ShowMessageBox(Constants.TitleError, Constants.ServerError,
                    new[] { Constants.DialogOkayButton },
                    false, button => { });
            }
            else
            {
                foreach (var validationError in error.ValidationErrDesc.Values)
                {
                    LogUtil.W(this, string.Format("[{0}] Error message: [{1}]", requestType, validationError.Message));
                    NativeDialogs.Instance.ShowMessageBox(Constants.TitleError, validationError.Message,
                        new[] { Constants.DialogOkayButton },
                        false, button => { });
                }
            }
        }
        
        /// <summary>
        /// Switches the screen to a payment type and redraws its sums and number from the per-type
        /// arrays and the session.
        /// </summary>
        public override void TogglePaymentType(PaymentType paymentType)
        {
            currentPaymentType = paymentType;
            
            var type = (int)currentPaymentType;
            var defaultSums = GetDefaultSums();

            // A saved other sum takes priority over a saved preset index, and it selects the last
            // toggle. If neither is saved (other sum 0 and index -1), the current selection is
            // kept.
            if (session.TempOtherBillingSum[type] != 0)
            {
                sumIndexes[type] = sumsToggles.Length - 1;
            }
            else if (session.TempIndexBillingSum[type] != -1)
            {
                sumIndexes[type] = session.TempIndexBillingSum[type];
            }
           
            for (var i = 0; i < sumsToggles.Length; i++) 
            {
                var toggle = sumsToggles[i];
                // Only the selected toggle is set here; the other toggles are not switched off by
                // this loop.
                if (i == sumIndexes[type])
                {
                    toggle.value = true;
                }
                
                var label = toggle.transform.Find("Label").GetComponent<UILabel>();
                
                // A preset toggle shows "+" followed by the formatted preset sum.
                if (i < DefaultSumsCount)
                {
                    var sum = defaultSums[i];
                    label.text = "+" + StringUtil.FormatMoney(sum);
                }
                else
                {
                    var sum = otherSums[type]; 
                    // A saved other sum is copied into otherSums only when nothing was typed on
                    // this screen, so a sum entered this session is not overwritten.
                    if (sum == 0 && session.TempOtherBillingSum[type] != 0)
                    {
                        sum = session.TempOtherBillingSum[type];
                        otherSums[type] = sum;
                    }

                    var sumText = "+" + StringUtil.FormatMoney(sum);
                    label.text = sum > 0 ? sumText : Constants.CashboxAnotherSum;
                }
            }
            
            cardNumberLabel.SetActive(IsCreditCard());
            phoneNumberLabel.SetActive(!IsCreditCard());
            
            // An empty number is filled from the last successfully billed number or the newest
            // saved entry. Phones filled here are already formatted.
            if (string.IsNullOrEmpty(numbers[type]))
            {
                if(IsCreditCard())
                {
                    numbers[type] = GetCashInCardNumber(paymentType);
                    numberInput.text = GetCashInCardNumber(paymentType);
                }
                else
                {
                    numbers[type] = GetCashInPhoneNumber(paymentType);
                    numberInput.text = GetCashInPhoneNumber(paymentType);
                }
            }
            else
            {
                // Phones are formatted for display, and cards are shown exactly as stored.
                numberInput.text = IsCreditCard() ? numbers[type] : StringUtil.FormatMobile(numbers[type]);
            }
            
            // Keeps the tab toggles in step when the type is changed from code rather than by a
            // tap.
            var typeToggle = PaymentTypeToggles[(int) paymentType];
            typeToggle.value = true;
        }

        private void ToggleSum(int index)
        {
            var type = (int)currentPaymentType;
            
            // Picking a preset only changes the index. Picking the other-sum toggle asks for an
            // amount within the deposit range; the index is set later, in OnEnterSumActionEnd.
            if (index < DefaultSumsCount)
            {
                sumIndexes[type] = index;
            }
            else
            {
                var settings = GetCashierSettings();
                LogUtil.D(string.Format("CashInController: [ToggleSum] min => {0} max => {1}", settings.DepositRange.Min, settings.DepositRange.Max));

                var message = string.Format(Constants.CashboxEnterOtherSumMessage, settings.DepositRange.Min, settings.DepositRange.Max);
                LogUtil.D(string.Format("CashInController: [ToggleSum] message => {0}", message));
                ShowSumPopup(message);
            }
        }
        
        private int[] GetDefaultSums()
        {
            // Stays an array of zeros with DefaultSumsCount entries if the type matches no case.
            var sums = new int[DefaultSumsCount];
            switch (currentPaymentType)
            {
                case PaymentType.CreditCard:
                    sums = session.IsUSD ? defaultSumsCreditCardUSD : defaultSumsCreditCardRUB;
                    break;
                
                case PaymentType.QIWI:
                    sums = session.IsUSD ? defaultSumsQiwiUSD : defaultSumsQiwiRUB;
                    break;
                
                case PaymentType.Mobile:
                    sums = session.IsUSD ? defaultSumsMobileUSD : defaultSumsMobileRUB;
                    break;
            }
            
            return sums;
        }

        private string GetPaymentTypeAbbr()
        {
            // Key for the cashier settings dictionary and for server calls: "cc" for card, "qiwi"
            // for QIWI, and "mk" for any other type.
            return IsCreditCard() ? "cc" : (currentPaymentType.Equals(PaymentType.QIWI) ? "qiwi" : "mk");
        }
        
        private Server.Response.Cashier.CashierSettingData GetCashierSettings()
        {
            return session.CashierSettingsDictionary[GetPaymentTypeAbbr()];
        }
        
        public override void OnEnterSumAction(string value, string button)
        {
            OnEnterSumActionEnd(value, button);
        }

        private void OnEnterSumActionEnd(string value, string button)
        {
            LogUtil.D(string.Format("CashInController: [OnEnterOtherSumAction] value => {0} button => {1}", value, button));

            var type = (int)currentPaymentType;
            // Cancel selects again the toggle recorded in sumIndexes, which ToggleSum left
            // unchanged for the other-sum toggle.
            if (button.Equals(Constants.DialogCancelButton))
            {
                var index = sumIndexes[type];
                sumsToggles[index].value = true;
            }
            else
            {
                var sum = 0;
                // A failed parse leaves sum at 0. That value is below any positive minimum, so the
                // user is asked again.
                int.TryParse(value, out sum);
                
                var settings = GetCashierSettings();
                // Example: with a range of 100 to 15000, "50" or "abc" shows the error toast and
                // the prompt again, while "2000" is accepted.
                if (sum < settings.DepositRange.Min || sum > settings.DepositRange.Max)
                {
                    PhoneUtils.ShowToast(Constants.CashboxInputSumErrorMessage, true);
                    var message = string.Format(Constants.CashboxEnterOtherSumMessage, settings.DepositRange.Min,
                        settings.DepositRange.Max);
                    ShowSumPopup(message);
                    return;
                }

                // An accepted sum always goes to the last toggle, and that toggle's label is
                // updated to show it.
                var index = sumsToggles.Length - 1;
                sumIndexes[type] = index;
                otherSums[type] = sum;

                var label = sumsToggles[index].transform.Find("Label").GetComponent<UILabel>();
                label.text = "+" + StringUtil.FormatMoney(sum);
            }
        }

        private bool IsCreditCard()
        {
            return currentPaymentType.Equals(PaymentType.CreditCard);
        }

        public override string[] GetPickerItems()
        {
            string[] items;

            if (IsCreditCard())
            {
                // This is the session's own list, so the new-card entry is added to it once and
                // stays there.
                var cards = session.RebillCards;
                if (!cards.Contains(Constants.CashboxNewCard))
                {
                    cards.Add(Constants.CashboxNewCard);
                }
                
                items = cards.ToArray();
            }
            else
            {
                var mobiles = new List<string>(session.Mobiles);
                items = mobiles.ToArray();
            }
            
            return items;
        }
        
        public override void OnNumberSelectedAction(string value)
        {
            var type = (int)currentPaymentType;
            // The value is stored as it was picked; for phones, only the label text is formatted.
            numbers[type] = value;

            numberInput.text = currentPaymentType == PaymentType.CreditCard ? value : StringUtil.FormatMobile(value);
        }

        public override void OnAddMobileAction(string value, string button)
        {
            OnAddMobileActionEnd(value, button);
        }
        
        private void OnAddMobileActionEnd(string value, string button)
        {
            // Any button other than OK closes the dialog without changes.
            if (button.Equals(Constants.DialogOkayButton))
            {
                var mobile = StringUtil.FormatMobile(value);
                
                // An empty formatted result is treated as an invalid phone. The user gets a toast
                // and the entry dialog again.
                if (string.IsNullOrEmpty(mobile))
                {
                    PhoneUtils.ShowToast(Constants.PhoneFieldError, true);
                    ShowPhoneNumber();
                }
                else
                {
                    // Added to the session list so that later pickers offer it, and made the
                    // current number for this type.
                    session.AddMobile(mobile);
                    
                    var type = (int) currentPaymentType;
                    numbers[type] = mobile;

                    numberInput.text = StringUtil.FormatMobile(mobile);
                }
            }
        }

        /// <summary>
        /// Handles the outcome string from the card web view, or the rebilling string used when the
        /// server returned no link.
        /// </summary>
        private void OnVisaPaymentResponse(string response)
        {
            var type = (int)currentPaymentType;
            
            var index = sumIndexes[type];
            // The sum is worked out again from the current selection, the same way as in
            // OnConfirmPayment.
            var sum = index < DefaultSumsCount ? GetDefaultSums()[index] : otherSums[type];

            if ("bill_visa_ok".Equals(response))
            {
                LogUtil.I(this, "Successfull Visa payment.");
                AppsFlyerController.LogDeposit(session.Currency, sum, session.CountCreditCartDeposit);

                NativeDialogs.Instance.ShowMessageBox(Constants.TitleSuccess, Constants.VisaBillingSuccessMessage,
                    new[] { Constants.DialogOkayButton }, false, button =>
                    {
                        // Session data is refreshed only after the user closes the success dialog.
                        UpdateUserData();
                        session.IsCashInDep = true;
                    });
                SaveOtherSum(PaymentType.CreditCard, sum);
            }
            else if ("re_bill_visa_ok".Equals(response))
            {
                LogUtil.I(this, "Successfull Visa rebilling payment.");
                AppsFlyerController.LogDeposit(session.Currency, sum, session.CountCreditCartDeposit);

                NativeDialogs.Instance.ShowMessageBox(Constants.TitleSuccess, Constants.VisaReBillingSuccessMessage,
                    new[] { Constants.DialogOkayButton }, false, button =>
                    {
                        UpdateUserData();
                        session.IsCashInDep = true;
                    });
                SaveOtherSum(PaymentType.CreditCard, sum);
            }
            else if ("bill_visa_fail".Equals(response))
            {
                LogUtil.W(this, "Failed Visa payment.");

                // When the network is available, the server's last billing error text is shown. If
                // that text is empty, the generic failure message is used instead.
                if(PhoneUtils.IsNetworkAvailable()){
                    PopupManager.OpenSystemPopup();
                    ServerHelper.GetLastBillingError (GetPaymentTypeAbbr(), error => 
                    {
                        PopupManager.CloseSystemPopup();

                        var errorDescription = string.IsNullOrEmpty(error) ? Constants.VisaBillingFailureMessage : error;
                        ShowSimplePopup(Constants.TitleError, errorDescription);
                    });
                }else{
                    ShowSimplePopup(Constants.TitleError, Constants.VisaBillingFailureMessage);
                }
            }
            else if ("pressedNavClose".Equals(response))
            {
                // Closing the web view is only logged; no dialog is shown.
                LogUtil.W(this, string.Format("Back button clicked. Response [{0}]", response));
            }
            else
            {
                LogUtil.W(this, string.Format("Unexpected error. Response [{0}]", response));

                ShowSimplePopup(Constants.TitleError, Constants.UnexpectedServerResponse);
            }

            // Every outcome string ends here, re-enabling the confirm button and closing the
            // blocking popup.
            applyCollider.enabled = true;
            PopupManager.CloseSystemPopup();
        }

        /// <summary>
        /// Records a paid sum so the tab can restore it later. A sum equal to a preset of the
        /// current payment type stores that preset's index and clears the other sum; any other
        /// amount stores the amount itself with index -1. Example: with presets {100, 500, 1000,
        /// 3000, 5000}, a sum of 1000 stores index 2, and a sum of 1200 stores 1200 and -1.
        /// </summary>
        private void SaveOtherSum(PaymentType type, int sum)
        {
            var defaultSums = GetDefaultSums();

            for (var i = 0; i < defaultSums.Length; i++)
            {
                if (sum == defaultSums[i])
                {
                    session.TempOtherBillingSum[(int)type] = 0;
                    session.TempIndexBillingSum[(int)type] = i;
                    return;
                }
            }

            session.TempOtherBillingSum[(int)type] = sum;
            session.TempIndexBillingSum[(int)type] = -1;
        }

        private void OnVisaPaymentFailed()
        {
           applyCollider.enabled = true;
           PopupManager.CloseSystemPopup();
        }

        /// <summary>
        /// Fetches the balance, cashier settings, bonuses, user info and first history page one
        /// after another, each call inside the previous one's callback. At the end it redraws the
        /// top bar and the tab and closes the popup it opened.
        /// </summary>
        private void UpdateUserData()
        {
            PopupManager.OpenSystemPopup();
            
            ServerHelper.GetBalance(() =>
            {
                ServerHelper.GetCashierSettings(GetPaymentTypeAbbr(), () =>
                {
                    ServerHelper.GetBonuses(() =>
                    {
                        ServerHelper.GetUserInfo(() =>
                        {
                            ServerHelper.CashierFullHistory(1, () =>
                            {
                                NotificationCenter.Instance.CancelWelcomeNotif();

                                TopBar.Instance.Refresh(true);
                                RefreshPaymentTypeTab();
                                
                                PopupManager.CloseSystemPopup();
                            });
                        });
                    });
                });
            });
        }
        
        private void RefreshPaymentTypeTab()
        {
            TogglePaymentType(currentPaymentType);
        }

        private void OnDestroy()
        {
            // Saves the payment type so that Init and OnBonusPopupClosed can restore it.
            session.CashierInPaymentType = currentPaymentType;
            EventMessenger.RemoveListener<int>(EventMessenger.EVENT_CLOSE_BONUS_POPUP, OnBonusPopupClosed);
        }

        /// <summary>
        /// Preselects the sum passed with the bonus-popup event, on the saved payment type. A
        /// preset amount selects its own toggle. Otherwise the maximum deposit is selected if it is
        /// a preset; failing that, the sum is capped at the maximum and placed in the other-sum
        /// slot. Example: presets up to 5000, a maximum of 15000 and a sum of 20000 give an other
        /// sum of 15000 on toggle index 5.
        /// </summary>
        private void OnBonusPopupClosed(int sum)
        {
            currentPaymentType = session.CashierInPaymentType;
            TogglePaymentType(currentPaymentType);

            var index = FindSumIndex(sum);

            if (index == -1)
            {
                // The maximum is cast to int so it can be compared with the preset sums.
                int max = (int) GetCashierSettings().DepositRange.Max;
                
                index = DefaultSumsCount;

                if (FindSumIndex(max) != -1)
                {
                    index = FindSumIndex(max);
                }
                else
                {
                    otherSums[(int) currentPaymentType] = (sum > max) ? max : sum;

                    var label = sumsToggles[index].transform.Find("Label").GetComponent<UILabel>();
                    label.text = "+" + StringUtil.FormatMoney(otherSums[(int) currentPaymentType]);
                }
            }

            sumIndexes[(int) currentPaymentType] = index;
            sumsToggles[sumIndexes[(int) currentPaymentType]].value = true;
        }

        /// <summary>
        /// Returns the index of the first preset of the current payment type that equals sum, or -1
        /// if none does.
        /// </summary>
        public int FindSumIndex(int sum)
        {
            int index = -1;
            int[] defaultSums = GetDefaultSums();
            for (int i = 0; i < defaultSums.Length; i++)
            {
                if (defaultSums[i] == sum)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Returns an empty string when no phones are saved. Otherwise it returns the last
        /// successfully billed number from the current type's settings, or else the newest saved
        /// phone, formatted for display.
        /// </summary>
        private string GetCashInPhoneNumber(PaymentType paymentType)
        {
            var cashInNumber = string.Empty;

            var mobiles = session.Mobiles;
            if (mobiles.Length > 0)
            {
                if (!string.IsNullOrEmpty(GetCashierSettings().LastSuccessBilledNumber))
                {
                    cashInNumber = StringUtil.FormatMobile(GetCashierSettings().LastSuccessBilledNumber);
                }
                else
                {
                    cashInNumber = StringUtil.
                        FormatMobile(mobiles[mobiles.Length - 1]);
                }
            }

            return cashInNumber;
        }

        /// <summary>
        /// Returns the new-card entry when no cards are saved. Otherwise it returns the last
        /// successfully billed card, or else the newest saved card.
        /// </summary>
        private string GetCashInCardNumber(PaymentType paymentType)
        {
            var cashInNumber = Constants.CashboxNewCard;

            var cards = session.RebillCards.ToArray();
            if (cards.Length > 0)
            {
                if (!string.IsNullOrEmpty(GetCashierSettings().LastSuccessBilledNumber))
                {
                    cashInNumber = GetCashierSettings().LastSuccessBilledNumber;
                }
                else
                {
                    cashInNumber = cards[cards.Length - 1];
                }
            }

            return cashInNumber;
        }
    }
}
