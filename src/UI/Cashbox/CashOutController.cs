/*
 * Drives the cash-out form. The player picks a payment type with toggles, enters a sum, and then
 * gives either a card number and cardholder name or a phone number. The apply button is enabled
 * only once the current type's fields and the profile's first and last names are filled. Input
 * comes back through dialog callbacks overridden from BaseCashbox, which store values in temporary
 * fields and flags and re-run CheckSteps. Limits come from the per-type cashier settings in
 * SessionData and are read again before each check. After a successful payout, a chain of server
 * refreshes ends by switching to the history container. The email status and the agreement
 * checkbox are shown, but CheckSteps does not read them.
 */
namespace UI.Cashbox
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using Server;
    using Server.http.impl;
    using Server.Request;
    using Server.Response;
    using Server.Response.Cashier;
    using UnityEngine;
    using DalveRa;

    public class CashOutController : BaseCashbox
    {
        public CashboxController cashboxController;
        public UILabel sumLabel;
        public UILabel numberLabel;
        public UILabel cardholderLabel;
        public UILabel requisitesLabel;
        /// <summary>
        /// Indexed by the integer value of PaymentType, so the list order must follow the enum.
        /// </summary>
        public List<UIToggle> toggles;
        public GameObject cardholderContainer;
        public GameObject requisitesContainer;
        public GameObject numberContainer;
        public UILabel profileFilledLabel;
        public UILabel emailConfirmLabel;
        public UIToggle acceptAgreementCheckbox;
        public UIButton applyButton;
        
        private SessionData sessionData;
		
        private bool isEmailConfirmed;
		
        private bool isProfileFilled;
		private bool isSumEntered;
		private bool isCardNumberEntered;
		private bool isPhoneNumberEntered;
		private bool isCardholderEntered;

        /// <summary>
        /// Sets the visible fields, the server method code and which cashier settings are read.
        /// </summary>
        private PaymentType currentPaymentType;

        private int sum;
		
        /// <summary>
        /// Balance and ActualBalance differ when not all funds can be paid out; OnApplyClick warns
        /// when the actual figure is lower.
        /// </summary>
        private double balance;
		private double balanceActual;
		private double minOutSum;
		private double maxOutSum;

        /// <summary>
        /// Hold the entries for each payment type separately, so switching types and back shows
        /// earlier input again.
        /// </summary>
        private string tmpCardholder = string.Empty;
		private string tmpCardNumber = string.Empty;
		private string tmpPhoneNumber = string.Empty;

        /// <summary>
        /// Server method code set by TogglePaymentType; number and cardholder are the values
        /// actually sent.
        /// </summary>
        private string methodType = string.Empty;
		private string number = string.Empty;
		
        private string cardholder = string.Empty;

		void Start()
		{
			// Read before SetActiveToggle runs, so these settings belong to whatever
			// currentPaymentType holds at this point.
			CashierSettingData cashierData = GetCashierSettings();
			
			sessionData = SessionData.Instance;
			
			balance = sessionData.UserData.Account.Balance;
			balanceActual = sessionData.UserData.Account.ActualBalance;
			
			// These limits feed the prompt from GetCashOutSumMessage, which rereads them for the
			// current type; an entered sum is checked against a range reread in OnEnterSumActionEnd.
			minOutSum = cashierData.CashoutRange.Min;
			maxOutSum = cashierData.CashoutRange.Max;
			
			// Restores the type chosen last time, which also runs CheckSteps.
			SetActiveToggle();
			
			CheckProfileFilled();	
			CheckConfirmedEmail();
			
			if (acceptAgreementCheckbox != null)
			{
				acceptAgreementCheckbox.startsActive = sessionData.IsAcceptAgreement;
			}

            // Forced off whatever CheckSteps decided, so a freshly opened form starts disabled.
            applyButton.isEnabled = false;

            EventMessenger.AddListener(EventMessenger.EVENT_SETTINGS_CLOSED, OnSettingsPopupClosed);
        }
		
		/// <summary>
		/// Check email confirm.
		/// </summary>
		private void CheckConfirmedEmail()
		{
			// The cached flag is shown first; if it is false, a fresh profile is requested.
			isEmailConfirmed = sessionData.UserData.Profile.UserContact.IsEmailConfirmed;
			
			SetEmailConfirmedStatus();
			
			// The label is only updated if the refreshed profile now shows the email as confirmed;
			// otherwise the red status stays.
			if (!isEmailConfirmed)
			{
				System.Action successAction = delegate {
					isEmailConfirmed = sessionData.UserData.Profile.UserContact.IsEmailConfirmed;
					
					if (isEmailConfirmed)
					{
						SetEmailConfirmedStatus();						
					}
				};
				
				ServerHelper.GetUserProfile(successAction);
			}
		}
		
		/// <summary>
		/// Set label text by email confim status.
		/// </summary>
		private void SetEmailConfirmedStatus()
		{
			if (isEmailConfirmed)
			{
				emailConfirmLabel.text = Constants.EmailConfirmed;
				emailConfirmLabel.color = Color.green;
			}
			else
			{
				emailConfirmLabel.text = Constants.EmailNotConfirmed;
				emailConfirmLabel.color = Color.red;
			}
		}
		
		void OnDestroy()
		{
			EventMessenger.RemoveListener(EventMessenger.EVENT_SETTINGS_CLOSED, OnSettingsPopupClosed);
			
			// Saves the current type so the next form opens on it.
			sessionData.CashOutSelectedItem = (int)currentPaymentType;
		}
		
		/// <summary>
		/// Set active toggle by payment type.
		/// </summary>
		private void SetActiveToggle()
		{
			// Must be a valid index into toggles, or the list access throws.
			int paymentType = sessionData.CashOutSelectedItem;
			
			UIToggle toggle = toggles[paymentType];
			toggle.value = true;
			
			TogglePaymentType((PaymentType)paymentType);
		}

        /// <summary>
        /// Opens the profile settings.
        /// </summary>
        public void OnOpenProfileSettings()
		{
			// The tab index is stored before the Setting popup is created.
			GamePrefs.Add("SettingsActiveTab", (int)SettingTabIndex.Profile);
			
			PopupManager.Open("Setting");
		}
		
		/// <summary>
		/// Opens the user agreement settings.
		/// </summary>
		public void OnOpenUserAgreementSettings()
		{
			GamePrefs.Add("SettingsActiveTab", (int)SettingTabIndex.UserAgreement);
			
			PopupManager.Open("Setting");
		}
		
		/// <summary>
		/// Opens the email confirm.
		/// </summary>
		public void OnOpenEmailConfirm()
		{
			// Does nothing once the email is confirmed.
			if (isEmailConfirmed)
			{
				return;
			}

			// Players who still have to register get the registration popup in billing mode
			// instead of a confirmation email.
			if (session.ShowRegisterPopup)
			{
				session.RegistrationPopupType = RegistrationType.Billing;
				
				PopupManager.Open("RegistrationPopup");
			}
			else
			{
				// Results are only reported by toast; isEmailConfirmed is not changed here.
				BaseRequest request = new EmailConfirmRequest();
				
				System.Action successAction = () => PhoneUtils.ShowToast(Constants.EmailConfirmSuccess, true);
				
				System.Action<ErrorData> errorAction = (ErrorData errorData) => PhoneUtils.ShowToast(Constants.ServerError, true);
				
				ServerHelper.SendRequest(request, successAction, errorAction);
			}
		}
		
		/// <summary>
		/// Check if payment type is CreditCard.
		/// </summary>
		/// <returns>true, if payment type is CreditCard, false if not.</returns>
		private bool IsCreditCardPayment()
		{
			return currentPaymentType.Equals(PaymentType.CreditCard);
		}
		
		/// <summary>
		/// On settings popup closed action.
		/// </summary>
		private void OnSettingsPopupClosed()
		{
			// Settings may have changed the agreement or the profile names, so the checkbox, the
			// profile label and the button state are refreshed.
			acceptAgreementCheckbox.value = sessionData.IsAcceptAgreement;
			
			CheckProfileFilled();
			
			CheckSteps();
		}

        /// <summary>
        /// Toggles payment type.
        /// </summary>
        /// <param name="paymentType">Payment type.</param>
        public override void TogglePaymentType (PaymentType paymentType)
		{
			currentPaymentType = paymentType;
			
			// Card payouts show the number and cardholder fields, and every other type shows the
			// phone requisites field.
			numberContainer.SetActive(IsCreditCardPayment());
			
			cardholderContainer.SetActive(IsCreditCardPayment());
			
			requisitesContainer.SetActive(!IsCreditCardPayment());
			
			// Labels are refilled from the kept temporary values; fields that do not apply to the
			// type are cleared.
			numberLabel.text = IsCreditCardPayment() ? StringUtil.FormatCreditCard(tmpCardNumber) : string.Empty;
			
			cardholderLabel.text = IsCreditCardPayment() ? tmpCardholder : string.Empty;
			
			requisitesLabel.text = IsCreditCardPayment() ? string.Empty : StringUtil.FormatMobile(tmpPhoneNumber);

            // Maps the type to the server method code. QIWI gives "qiwi" and Mobile gives "sms".
            // Any other type falls back to "cc", unlike GetPaymentTypeAbbr, which treats every
            // type that is not card or QIWI as "sms".
            switch (paymentType)
            {
                case PaymentType.CreditCard:
                    methodType = "cc";
                    break;
                case PaymentType.QIWI:
                    methodType = "qiwi";
                    break;
                case PaymentType.Mobile:
                    methodType = "sms";
                    break;
                default:
                    methodType = "cc";
                    break;
            }
			
			CheckSteps();
		}

        /// <summary>
        /// Get saved cards.
        /// </summary>
        /// <returns>Cards.</returns>
        private List<string> GetCreditCards()
        {
            // Saved cards come from the "cc" settings entry; the dictionary indexer throws if that
            // entry is missing.
            return SessionData.Instance.CashierSettingsDictionary["cc"].RebillNumbers;
        }
		
		/// <summary>
		/// Get payment type abbreviature.
		/// </summary>
		/// <returns>Payment type abbreviature.</returns>
		private string GetPaymentTypeAbbr()
		{
			// Chooses the settings key: "cc" for card, "qiwi" for QIWI, and "sms" for anything
			// else.
			return IsCreditCardPayment() ? "cc" : currentPaymentType.Equals(PaymentType.QIWI) ? "qiwi" : "sms";
		}
		
		/// <summary>
		/// Get cashier settings.
		/// </summary>
		/// <returns>Cashier setting data.</returns>
		private CashierSettingData GetCashierSettings()
		{
			// Throws KeyNotFoundException if settings for this key have not been loaded.
			return SessionData.Instance.CashierSettingsDictionary[GetPaymentTypeAbbr()];
		}
		
		/// <summary>
		/// Returns cash out text message.
		/// </summary>
		/// <param name="isCashOutEnable">If set to <c>true</c> is cash out enable.</param>
		private string GetCashOutSumMessage(out bool isCashOutEnable)
		{
			isCashOutEnable = false;
			
			// Limits and balance are read fresh, so the message matches the current type and
			// balance.
			balanceActual = sessionData.UserData.Account.ActualBalance;
			minOutSum = GetCashierSettings().CashoutRange.Min;
			maxOutSum = GetCashierSettings().CashoutRange.Max;
			
			// The largest payout is the smaller of the actual balance and the range maximum.
			double max = Math.Min(balanceActual, maxOutSum);
			
			string message = string.Format(Constants.CashBoxOutNotEnoughMoney, StringUtil.FormatMoney(minOutSum, true));
			
			// Example: with a range of 100–1000 and an actual balance of 500, max is 500, so
			// cash-out is enabled and the prompt shows 100 to 500. With an actual balance of 50,
			// max is below 100, so the not-enough-money message naming 100 is returned instead.
			if (max >= minOutSum)
			{
				isCashOutEnable = true;
				
				// Bounds are rounded down for display; for example, 99.5 shows as 99.
				message = string.Format(Constants.CashboxEnterOtherSumMessage, StringUtil.FormatMoney(Math.Floor(minOutSum), true), StringUtil.FormatMoney(Math.Floor(max), true));
			}
			
			return message;
		}
		
		/// <summary>
		/// Check correct name.
		/// </summary>
		/// <returns><c>true</c>, if first name is valid, <c>false</c> otherwise.</returns>
		/// <param name="_cardholder">Cardholder.</param>
		private bool IsCardholderValid(string _cardholder)
		{
			// Trimmed first, so the length limit of 26 and the pattern ignore outer spaces.
			_cardholder = _cardholder.Trim();
			if (_cardholder.Length > 26)
			{
				return false;
			}
			
			// Hyphens count as word separators.
			_cardholder = _cardholder.Replace("-", " ");
			
			// Case-insensitive match against four name shapes: two words, or two words with an
			// abbreviated part followed by a dot. The first word of the plain two-word form needs
			// at least three letters, so "John Smith" passes and "J Smith" fails.
			return Regex.IsMatch(_cardholder, "^(([a-z]{1,1}[']*[a-z]{2,}[\\s][a-z]{2,}[\\.][\\s][a-z]{2,})|([a-z]{2,}[\\s][a-z]{2,}[\\.][\\s][a-z]{1,1}[']*[a-z]{2,})|([a-z]{1,1}[']*[a-z]{2,}[\\s][a-z]{2,})|([a-z]{1,1}[a-z]{2,}[\\s][a-z]{1,1}['][a-z]{2,}))$", RegexOptions.IgnoreCase);
		}
		
		/// <summary>
		/// On click enter sum.
		/// </summary>
		public void OnEnterSum()
		{
			bool isCashOutEnable;
			
			string message = GetCashOutSumMessage(out isCashOutEnable);
			
			if (isCashOutEnable)
			{
				ShowSumPopup(message);
			}
			else
			{
				// When cash-out is not possible, the same message is shown in a plain box with
				// only an OK button.
				NativeDialogs.Instance.ShowMessageBox(string.Empty, message, new string[] { Constants.DialogOkayButton }, false, OnMessageBoxCanceledAction);
			}
		}

        /// <summary>
        /// On sum entered.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="button">Button.</param>
        public override void OnEnterSumAction(string value, string button)
        {
            OnEnterSumActionEnd(value, button);
        }

        /// <summary>
        /// On enter sum action end.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="button">Button.</param>
        private void OnEnterSumActionEnd(string value, string button)
		{
			// Any button other than OK leaves the sum unchanged.
			if (button.Equals(Constants.DialogOkayButton))
			{
				int outSum = 0;
				
				CashierSettingData cashierData = GetCashierSettings();
				
				balanceActual = sessionData.UserData.Account.ActualBalance;
				
				// The upper limit is the smaller of the range maximum and the actual balance.
				// Unlike GetCashOutSumMessage, the bounds shown here are not rounded down.
				double currentMaxOutSum = balanceActual > cashierData.CashoutRange.Max ? cashierData.CashoutRange.Max : balanceActual;
				
				// Only whole numbers are accepted; for example, "12.5" fails TryParse and reopens
				// the prompt.
				if (!int.TryParse(value, out outSum))
				{
					PhoneUtils.ShowToast(Constants.CashboxInputSumErrorMessage, true);
					
					string message = string.Format(Constants.CashboxEnterOtherSumMessage, StringUtil.FormatMoney(cashierData.CashoutRange.Min, true), StringUtil.FormatMoney(currentMaxOutSum, true));
					ShowSumPopup(message);
				}
				else if (outSum < cashierData.CashoutRange.Min || outSum > currentMaxOutSum)
				{
					// Example: with a range of 100–1000 and an actual balance of 500, 100 to 500
					// is accepted and 600 reopens the prompt.
					PhoneUtils.ShowToast(Constants.CashBoxOutSumErrorMessage, true);
					
					string message = string.Format(Constants.CashboxEnterOtherSumMessage, StringUtil.FormatMoney(cashierData.CashoutRange.Min, true), StringUtil.FormatMoney(currentMaxOutSum, true));
					ShowSumPopup(message);
				}
				else
				{
					// The accepted sum is the amount later sent to the server.
					sum = outSum;
					
					sumLabel.text = StringUtil.FormatMoney(outSum, false);
				}				
			}
			
			// Based on the label, so cancelling keeps a sum accepted earlier.
			isSumEntered = sumLabel.text.Length > 0;
			
			CheckSteps();
		}

		/// <summary>
		/// On click enter requisites.
		/// </summary>
		public void OnEnterRequsites()
		{
			// Card payouts ask for the cardholder here; other types ask for a phone number.
			if (IsCreditCardPayment())
			{
				OnEnterCardholder();
			}
			else
			{
				OnSelectNumber();
			}
		}

		/// <summary>
		/// On click enter cardholder.
		/// </summary>
		public void OnEnterCardholder()
		{
			bool isCashOutEnable;
			
			// The cardholder prompt is gated by the same balance check as the sum.
			string message = GetCashOutSumMessage(out isCashOutEnable);

		    if (isCashOutEnable)
		    {
		        ShowCardholderPopup(cardholderLabel.text);
		    }
		    else
		    {
		        NativeDialogs.Instance.ShowMessageBox(string.Empty, message, new string[] { Constants.DialogOkayButton }, false, OnMessageBoxCanceledAction);
		    }
        }

        /// <summary>
        /// On cardholder entered.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="button">Button.</param>
        public override void OnEnterCardholderAction(string value, string button)
        {
            OnEnterCardholderActionEnd(value, button);
        }

        /// <summary>
        /// On enter cardholder action end.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="button">Button.</param>
        private void OnEnterCardholderActionEnd(string value, string button)
		{
			if (button.Equals(Constants.DialogOkayButton))
			{
				// Removes leading and trailing whitespace and collapses runs of whitespace; for
				// example, "  john   smith " becomes "john smith".
				value = Regex.Replace (value, @"^\s+|\s+$|\s+(?=\s)", string.Empty);
				// An invalid name reopens the prompt filled with the cleaned text.
				if (string.IsNullOrEmpty(value) || !IsCardholderValid(value))
				{
					PhoneUtils.ShowToast(Constants.CardholderNameErrorMessage, true);
					ShowCardholderPopup(value);
				}
				else
				{
					// Stored in upper case; this value is sent with card payouts.
					cardholder = value.ToUpper();
					
					cardholderLabel.text = cardholder;
					
					tmpCardholder = cardholder;
					
					// Cancel and invalid input return before CheckSteps; only a valid name updates
					// the state.
					isCardholderEntered = value.Length > 0;
				
					CheckSteps();
				}
			}
		}

        /// <summary>
        /// On card number entered.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="button">Button.</param>
        public override void OnEnterCardNumberAction(string value, string button)
        {
            OnEnterCardNumberActionEnd(value, button);
        }

        /// <summary>
        /// On enter card number action end.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="button">Button.</param>
        private void OnEnterCardNumberActionEnd(string value, string button)
		{
			if (button.Equals(Constants.DialogOkayButton))
			{
				// FormatCreditCard returns null for input it rejects, which reopens the number
				// prompt.
				string cardNumber = StringUtil.FormatCreditCard(value);
				
				if (cardNumber == null)
				{
					PhoneUtils.ShowToast(Constants.DefaultErrorMessage, true);
					ShowCardNumber(OnEnterCardNumberAction);
				}
				else
				{
					tmpCardNumber = cardNumber;
					
					numberLabel.text = cardNumber;
				}
			}
			
			// Based on the kept number, so cancelling keeps a card entered earlier.
			isCardNumberEntered = tmpCardNumber.Length > 0;
			
			CheckSteps();
		}

        /// <summary>
        /// Adds mobile number.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="button">Button.</param>
        public override void OnAddMobileAction(string value, string button)
        {
            OnAddMobileActionEnd(value, button);
        }

        /// <summary>
        /// On add mobile action end.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="button">Button.</param>
        private void OnAddMobileActionEnd(string value, string button)
		{
			if (button.Equals(Constants.DialogOkayButton))
			{
				// A null or empty result means the number was rejected, and the phone prompt
				// reopens.
				string number = StringUtil.FormatMobile(value);
				
				if (string.IsNullOrEmpty(number))
				{
					PhoneUtils.ShowToast(Constants.PhoneFieldError, true);
					
					ShowPhoneNumber();
				}
				else
				{
					// Saved to the session's mobile list, so the picker offers it next time.
					SessionData.Instance.AddMobile(number);
					
					tmpPhoneNumber = number;
					
					requisitesLabel.text = StringUtil.FormatMobile(number);
					isPhoneNumberEntered = true;
					CheckSteps();
				}
			}
		}
		
		/// <summary>
		/// On message box canceled action.
		/// </summary>
		/// <param name="value">Value.</param>
		private void OnMessageBoxCanceledAction(string value)
		{
			LogUtil.D("CashOutController: [OnMessageBoxCanceledAction]");
		}

        /// <summary>
        /// Get numbers.
        /// </summary>
        /// <returns>Account numbers ("cc" - card, otherwise mobile numbers).</returns>
        public override string[] GetPickerItems()
        {
            string[] items;
            
            if (IsCreditCardPayment())
            {
                List<string> creditCards = GetCreditCards();
                
                items = creditCards.ToArray();
            }
            else
            {
                // A copy of the session's mobile numbers; an empty list makes OnSelectNumber ask
                // for a new number.
                List<string> mobiles = new List<string>(SessionData.Instance.Mobiles);
                
                items = mobiles.ToArray();
            }
            
            return items;
        }

        /// <summary>
        /// On select number.
        /// </summary>
        public void OnSelectNumber()
		{
			if (IsCreditCardPayment())
			{
				ShowCardNumber(OnEnterCardNumberAction);
			}
			else
			{
				string[] items = GetPickerItems();
				// With no saved numbers, the player is asked to add one directly.
				if (items.Length == 0)
				{
					ShowPhoneNumber();
				}
				else
				{
					// Preselects the shown number; Array.IndexOf returns -1 if the label's number
					// is not in the list.
					ShowNumberPicker(items, Array.IndexOf(items, StringUtil.ShortMobile(requisitesLabel.text)), Constants.DialogMobileTitleLbl, Constants.DialogAddButton);
				}
			}
		}

        /// <summary>
        /// On number selected action.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void OnNumberSelectedAction(string value)
        {
            // The picked value is kept as given; an empty pick clears the phone flag.
            tmpPhoneNumber = value;

            isPhoneNumberEntered = tmpPhoneNumber.Length > 0;

            requisitesLabel.text = StringUtil.FormatMobile(value);

            CheckSteps();
        }

        /// <summary>
        /// On click apply out.
        /// </summary>
        public void OnApplyClick()
		{
			// Example: with a balance of 1000 and an actual balance of 800, a warning with OK and
			// Cancel comes first, and only OK sends the request.
			if (balanceActual < balance)
			{
                NativeDialogs.Instance.ShowMessageBox(string.Empty, Constants.CashboxOutWarningMessage, new []{Constants.DialogOkayButton, Constants.DialogCancelButton}, false, OnSendOutRequest);
            }
			else
			{
                OnSendOutRequestEnd(Constants.DialogOkayButton);
			}
		}
		
		/// <summary>
		/// On send out request.
		/// </summary>
		/// <param name="button">name of button.</param>
		private void OnSendOutRequest(string button)
		{
			OnSendOutRequestEnd(button);
		}
		
		/// <summary>
		/// On send out request end.
		/// </summary>
		/// <param name="button">name of button.</param>
		private void OnSendOutRequestEnd(string button)
		{
			if (button.Equals(Constants.DialogOkayButton))
			{
				// disabling apply button while process is running

				applyButton.isEnabled = false;
            			
                // Card payouts send the shortened card number and the cardholder name; other types
                // send the shortened phone number.
                if (IsCreditCardPayment())
				{
					number = StringUtil.ShortCreditCard(tmpCardNumber);
            
                    ServerHelper.CashierOutVisa(methodType, number, sum, sessionData.Currency, cardholder, OnOutSuccess);
				}
				else
				{
                    number = StringUtil.ShortMobile(tmpPhoneNumber);
            
                    ServerHelper.CashierOut(methodType, number, sum, sessionData.Currency, OnOutSuccess);
				}
			}
			else
			{
				// Cancelling only removes the preloader; the apply button keeps its state.
				PopupManager.CloseSystemPopup();
			}
		}

        /// <summary>
        /// The actions doing on success money out.
        /// </summary>
        private void OnOutSuccess()
        {
            // The preloader stays up until RedirectToHistory closes it at the end of the refresh
            // chain.
            PopupManager.OpenSystemPopup();

            // Clearing the sum makes the next CheckSteps disable apply until a new sum is entered.
            sumLabel.text = string.Empty;

            isSumEntered = false;

            CheckSteps();
            
            // showing message box about success out
            
            NativeDialogs.Instance.ShowMessageBox(string.Empty, Constants.CashboxMessageOutSuccess, new []{Constants.DialogOkayButton}, false, s => { });
            
            // get actual balance
				    
            ServerHelper.GetBalance(() =>
            {
                // Each refresh starts inside the previous one's callback, so the order is fixed:
                // balance, cashier settings, bonuses, user info, then the first history page.
                balance = sessionData.UserData.Account.Balance;
                balanceActual = sessionData.UserData.Account.ActualBalance;
                
                // Settings are refetched for the current type only.
                ServerHelper.GetCashierSettings(GetPaymentTypeAbbr(), () =>
                {
                    ServerHelper.GetBonuses(() =>
                    {
                        // The welcome notification is cancelled once bonuses have been refreshed.
                        NotificationCenter.Instance.CancelWelcomeNotif();
                        
                        ServerHelper.GetUserInfo(() =>
                        {
                            TopBar.Instance.Refresh(true);
                            
                            // Asks for page 1 of the full history, then redirects to it.
                            ServerHelper.CashierFullHistory(1, RedirectToHistory);
                        });
                    });
                });
            });
        }
		
		/// <summary>
		/// Redirect to history.
		/// </summary>
		private void RedirectToHistory()
		{
			// Broadcast only when a listener for the event exists.
			if (EventMessenger.IsEventExist("allHistoryRefreshed"))
			{
				EventMessenger.Broadcast("allHistoryRefreshed");
			}
			
			PopupManager.CloseSystemPopup();
			
			// The form is replaced by the history view after the preloader closes.
			cashboxController.SwitchContainer("HistoryContainer");
		}
		
		/// <summary>
		/// Check second step enable.
		/// </summary>
		/// <returns><c>true</c>, if second step enable, <c>false</c> otherwise.</returns>
		private bool CheckStep2()
		{
			// Card payouts need a sum, a card number and a cardholder; other types need a sum and
			// a phone number.
			return IsCreditCardPayment() ? isSumEntered && isCardNumberEntered && isCardholderEntered : isSumEntered && isPhoneNumberEntered;
		}
		
		/// <summary>
		/// Check third step enable.
		/// </summary>
		/// <returns><c>true</c>, if third step enable, <c>false</c> otherwise.</returns>
		private bool CheckStep3()
		{
			// Also repaints the profile status label as a side effect.
			return CheckStep2() && CheckProfileFilled();
		}
		
		/// <summary>
		/// Check steps for all steps.
		/// </summary>
		private void CheckSteps()
		{
			// Apply is enabled only when the step 2 fields are filled and the profile names are
			// set.
			applyButton.isEnabled = CheckStep2() && CheckStep3();
		}
		
		/// <summary>
		/// Check if profile info is filled.
		/// </summary>
		/// <returns><c>true</c>, if profile is fill, <c>false</c> otherwise.</returns>
		private bool CheckProfileFilled()
		{
			// A profile counts as filled when both the first and last names are non-empty.
			bool isProfileFilled = !string.IsNullOrEmpty(sessionData.FirstName) && !string.IsNullOrEmpty(sessionData.LastName);
			
			if (isProfileFilled)
			{
				profileFilledLabel.text = Constants.ProfileFilled;
				profileFilledLabel.color = Color.green;
			}
			else
			{
				profileFilledLabel.text = Constants.ProfileNotFilled;
				profileFilledLabel.color = Color.red;
			}
			
			return isProfileFilled;
		}
    }
}
