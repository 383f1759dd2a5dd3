/*
 * Shared base for the cashbox screens: it holds the session and wraps native prompts and pickers
 * so subclasses only supply the handlers. Each prompt offers OK and Cancel buttons and sends its
 * result to an abstract or virtual handler such as OnAddMobileAction or OnEnterSumAction. Pickers
 * are placed from the screen width, and a selection from the two pickers without their own
 * callback returns through OnSelectedAction, which either opens the phone prompt or passes the
 * chosen entry from GetPickerItems to OnNumberSelectedAction. OnSelectPaymentType turns a name
 * into a PaymentType and hands it to TogglePaymentType.
 */
using System;
using UnityEngine;

namespace UI.Cashbox {
	public abstract class BaseCashbox : MonoBehaviour {	

		protected SessionData session = SessionData.Instance;

		/// <summary>
		/// The card and cardholder handlers do nothing unless overridden; the mobile, sum,
		/// number-selection and payment-type members must be implemented.
		/// </summary>
		public virtual void OnEnterCardNumberAction(string value, string button) {}
		
		public virtual void OnEnterCardholderAction(string value, string button) {}

		public abstract void OnAddMobileAction(string value, string button);
		
		public abstract void OnEnterSumAction(string value, string button);

		public abstract void OnNumberSelectedAction(string value);

		/// <summary>
		/// Must return the same entries, in the same order, as the array shown in the picker,
		/// because a selected index is looked up in this array.
		/// </summary>
		public abstract string[] GetPickerItems();

		public abstract void TogglePaymentType(PaymentType type);
		
		protected void ShowPhoneNumber() {
			// The entered value and pressed button go to OnAddMobileAction.
			NativeDialogs.Instance.ShowPromptMessageBox( string.Empty,
			                                            Constants.CashboxAddMobileMessage,
			                                            string.Empty,
			                                            new string[] {
				Constants.DialogOkayButton,
				Constants.DialogCancelButton
			},
			                                            false,
			                                            OnAddMobileAction,
			                                            "x (xxx) xxx-xxxx",
			                                            true,
			                                            true );
		}

		/// <summary>
		/// Here the caller chooses the handler, so the same card prompt can feed different flows.
		/// </summary>
		protected void ShowCardNumber(Action<string, string> onClickAction) {
			NativeDialogs.Instance.ShowPromptMessageBox( string.Empty,
			                                            Constants.CashboxAddCardNumber,
			                                            string.Empty,
			                                            new string[] {
				Constants.DialogOkayButton,
				Constants.DialogCancelButton
			},
			                                            false,
			                                            onClickAction,
			                                            "xxxx xxxx xxxx xxxx",
			                                            true,
			                                            true );
		}

		protected void ShowSumPopup(string message) {
			NativeDialogs.Instance.ShowPromptMessageBox( string.Empty,
			                                            message,
			                                            string.Empty,
			                                            new string[] {
				Constants.DialogOkayButton,
				Constants.DialogCancelButton
			},
			                                            false,
			                                            OnEnterSumAction,
			                                            string.Empty,
			                                            true,
			                                            true );
		}
		
		/// <summary>
		/// The given name goes where the other prompts pass an empty string, and the flag after the
		/// pattern argument is false here instead of true.
		/// </summary>
		protected void ShowCardholderPopup(string name) {
			NativeDialogs.Instance.ShowPromptMessageBox( string.Empty,
			                                        Constants.CashboxCsrdholderName,
			                                        name,
			                                        new string[] {
				Constants.DialogOkayButton,
				Constants.DialogCancelButton
			},
			                                        false,
			                                        OnEnterCardholderAction,
			                                        string.Empty,
			                                        false,
			                                        true );
		}
		
		protected void ShowPicker(string[] items, int selectedItem, Action<long> onOk) {
			// The divisions are integer divisions done before conversion to float, and the height
			// also comes from the width. For a 1080-pixel-wide screen: width 540, height 1080 / 14
			// = 77, x = (1080 - 540) / 2 = 270, giving Rect(270, 77, 540, 77).
			float width = Screen.width / 2;
			float height = Screen.width / 14;
			Rect pickerLocation = new Rect((Screen.width - width) / 2, height, width, height);
			
			// No add button is passed, and the choice goes straight to onOk instead of
			// OnSelectedAction; a selectedItem below 0 starts the picker on entry 0.
			NativePicker.Instance.ShowSimplePicker( pickerLocation,
			                                       items,
			                                       selectedItem > -1 ? selectedItem : 0,
			                                       Constants.DialogTitleLbl,
			                                       Constants.DialogCancelButton,
			                                       Constants.DialogOkayButton,
			                                       null,
			                                       onOk,
			                                       OnCanceledAction);	
		}

		/// <summary>
		/// Choices from this picker go through OnSelectedAction, so items must match
		/// GetPickerItems.
		/// </summary>
		protected void ShowPicker(string[] items, int selectedItem, string title, string addButton) {
			float width = Screen.width / 2;
			float height = Screen.width / 14;
			Rect pickerLocation = new Rect((Screen.width - width) / 2, height, width, height);

			NativePicker.Instance.ShowSimplePicker( pickerLocation,
			                                       items,
			                                       selectedItem > -1 ? selectedItem : 0,
			                                       title,
			                                       Constants.DialogCancelButton,
			                                       Constants.DialogOkayButton,
			                                       addButton,
			                                       OnSelectedAction,
			                                       OnCanceledAction);	
		}
		
		protected void ShowNumberPicker(string[] items, int selectedItem, string title, string addButton) {
			float width = Screen.width / 2;
			float height = Screen.width / 14;
			Rect pickerLocation = new Rect((Screen.width - width) / 2, height, width, height);
			
			// Formats the caller's array in place, so after this call the caller's items hold the
			// formatted numbers.
			for (int i = 0; i < items.Length; i++) {
				items[i] = StringUtil.FormatMobile(items[i]);
			}
			
			NativePicker.Instance.ShowSimplePicker( pickerLocation,
			                                       items,
			                                       selectedItem > -1 ? selectedItem : 0,
			                                       title,
			                                       Constants.DialogCancelButton,
			                                       Constants.DialogOkayButton,
			                                       addButton,
			                                       OnSelectedAction,
			                                       OnCanceledAction);
		}

		private void OnSelectedAction(long index) {
			OnSelectedActionEnd(index);
		}
		
		private void OnSelectedActionEnd(long index) {
			// An index of -1 opens the phone prompt; any other index reads GetPickerItems() again
			// and passes that entry on.
			if (index == -1) {
				ShowPhoneNumber();
			} else {
				string number = GetPickerItems()[index];
				OnNumberSelectedAction(number);
			}
			
		}
		
		protected void OnCanceledAction() {
			LogUtil.D("CashInController: [OnPickerCanceledAction]");
		}

		protected void OnSelectPaymentType(string name) {
			// Enum.Parse is case-sensitive here and throws ArgumentException when name matches no
			// PaymentType member.
			PaymentType type = (PaymentType)System.Enum.Parse(typeof(PaymentType), name);
			TogglePaymentType(type);
		}
		
		protected void ShowSimplePopup(string title, string message) {
			// A single OK button whose handler does nothing.
			NativeDialogs.Instance.ShowMessageBox(title, message, new string[] {
				Constants.DialogOkayButton
			}, false, delegate (string button) {
				return;
			});
		}
	}
}
