using UnityEngine;
using System.Collections;

/// <summary>
/// Real bonus popup controller.
/// </summary>
public class RealBonusLocalizedPopupController : BaseController {

	/// <summary>
	/// The background texture.
	/// </summary>
	public UITexture BgTexture;

	/// <summary>
	/// The remaining time container.
	/// </summary>
	public GameObject RemainingTimeContainer;

	/// <summary>
	/// The hours label.
	/// </summary>
	public UILabel HoursLabel;

	/// <summary>
	/// The minutes label.
	/// </summary>
	public UILabel MinutesLabel;

	/// <summary>
	/// The seconds label.
	/// </summary>
	public UILabel SecondsLabel;

	/// <summary>
	/// The get bonus button label.
	/// </summary>
	public UILabel GetBonusButtonLabel;

	/// <summary>
	/// The get bonus button.
	/// </summary>
	public GameObject GetBonusButton;

	/// <summary>
	/// The welcome bonus container.
	/// </summary>
	public GameObject WelcomeBonusContainer;

	/// <summary>
	/// The class bonus container.
	/// </summary>
	public GameObject ClassBonusContainer;

	/// <summary>
	/// The vip bonus container.
	/// </summary>
	public GameObject VIPBonusContainer;

	/// <summary>
	/// The ordinal bonus container.
	/// </summary>
	public GameObject OrdinalBonusContainer;

	/// <summary>
	/// The bonus data helper.
	/// </summary>
	private BonusDataHelper bonusDataHelper = BonusDataHelper.Instance;

	/// <summary>
	/// The bg tex.
	/// </summary>
	private Texture2D bgTex;

	/// <summary>
	/// The bonus row info.
	/// </summary>
	private BonusItemInfo bonusItemInfo;

	/// <summary>
	/// The sum.
	/// </summary>
	private int sum;

	/// <summary>
	/// The name of the bonus sys.
	/// </summary>
	private string bonusSysName;

	/// <summary>
	/// The main text label.
	/// </summary>
	private UILabel mainTextLabel;

	/// <summary>
	/// The header label.
	/// </summary>
	private UILabel headerLabel;

	/// <summary>
	/// The additional text label.
	/// </summary>
	private UILabel additionalTextLabel;

	/// <summary>
	/// The additional second text label.
	/// </summary>
	private UILabel additionalSecondTextLabel;

	/// <summary>
	/// The bonus value text label.
	/// </summary>
	private UILabel bonusValueTextLabel;

	/// <summary>
	/// The localized header.
	/// </summary>
	private string headerLocalized;

	/// <summary>
	/// The main text localized.
	/// </summary>
	private string mainTextLocalized;

	/// <summary>
	/// The additional text localized.
	/// </summary>
	private string additionalTextLocalized;

	/// <summary>
	/// The additional second text localized.
	/// </summary>
	private string additionalSecondTextLocalized;

	/// <summary>
	/// The bonus value.
	/// </summary>
	private string bonusValue;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		session = SessionData.Instance;
		
		bonusSysName = session.BonusSysNameToShow;

		// Lookup and sum use the full sys name, so they must run before a "vip…" name is collapsed
		// below.
		bonusItemInfo = bonusDataHelper.GetBonusItemInfo(bonusSysName);
		sum = bonusItemInfo.GetBonusSum();

		// Every sys name starting with "vip" collapses to "vip", so the switch picks the VIP
		// layout. ShowBonus also sees the collapsed name.
		if (bonusSysName.StartsWith("vip")) {
			bonusSysName = "vip";
		}

		// Hide all four layouts first so only those chosen by the switch show. The welcome layout
		// stays hidden unless the eightdays1 bonus has LeftSeconds.
		WelcomeBonusContainer.SetActive(false);
		ClassBonusContainer.SetActive(false);
		VIPBonusContainer.SetActive(false);
		OrdinalBonusContainer.SetActive(false);

		// Without an image the popup closes at once, with no labels or button filled.
		if (bonusItemInfo.Image != null) {
			BgTexture.mainTexture = bonusItemInfo.Image;

			// Lower-cased so case variants of the sys name match. "eightdays1" gets the welcome
			// countdown on top of the ordinary layout.
			switch (bonusSysName.ToLower()) {
			case "eightdays1":
				ShowBonusWelcome();
				ShowBonus(OrdinalBonusContainer);
				break;
			case "eightdays_class": 
				ShowBonus(ClassBonusContainer);
				break;
			case "vip": 
				ShowBonus(VIPBonusContainer);
				ShowVipBonus(VIPBonusContainer);
				break;
			default:
				ShowBonus(OrdinalBonusContainer);
				break;
			}
			
			SetBonusButtonProperties();
		} else {
			PopupManager.Close("BonusLocalizedPopupTemplate");
		}
	}

	/// <summary>
	/// Shows the bonus welcome.
	/// </summary>
	private void ShowBonusWelcome() {
		// Always looks up the fixed welcome bonus. No countdown starts when it is missing or has
		// no LeftSeconds.
		Server.Response.User.Bonus data = bonusDataHelper.FindBySysName("eightdays1");

		if (data != null && data.LeftSeconds.HasValue) {
			WelcomeBonusContainer.SetActive(true);
			RemainingTimeContainer.SetActive(true);

			int leftSeconds = data.LeftSeconds.Value;
			StartCoroutine(RemainingTimeCountdown(leftSeconds));
		}
	}

	/// <summary>
	/// Shows the bonus.
	/// </summary>
	/// <param name="bonusContainer">Bonus container.</param>
	private void ShowBonus(GameObject bonusContainer) {
		// One random index is shared by all five sections, so header, texts and value come from
		// the same variant.
		int index = bonusItemInfo.GetRandomIndex();

		BonusPopupControl header = bonusItemInfo.GetPopupControl(BonusPopupSections.Header, index);
		BonusPopupControl mainText = bonusItemInfo.GetPopupControl(BonusPopupSections.MainText, index);
		BonusPopupControl centralText = bonusItemInfo.GetPopupControl(BonusPopupSections.CentralText, index);
		BonusPopupControl additionalText = bonusItemInfo.GetPopupControl(BonusPopupSections.AdditionalText, index);
		BonusPopupControl additionalSecondText = bonusItemInfo.GetPopupControl(BonusPopupSections.AdditionalSecondText, index);

		bonusContainer.SetActive(true);

		sum = bonusItemInfo.GetBonusSum();

		headerLabel = bonusContainer.transform.Find("Header").GetComponent<UILabel>();
		headerLocalized = bonusItemInfo.FormatControlText(header);
		SetControlProperties(header, headerLabel);

		headerLabel.text = headerLocalized;

		mainTextLabel = bonusContainer.transform.Find("MainText").GetComponent<UILabel>();
		mainTextLocalized = bonusItemInfo.FormatControlText(mainText);
		SetControlProperties(mainText, mainTextLabel);

		// Only the "added" bonus treats its main text as a format string, with the money sum as
		// {0}. Other main texts are shown verbatim.
		if (!bonusSysName.Equals("added", System.StringComparison.OrdinalIgnoreCase)) {
			mainTextLabel.text = mainTextLocalized;
		} else {
			mainTextLabel.text = string.Format(mainTextLocalized, StringUtil.FormatMoneyBurzh(sum));
		}

		additionalTextLabel = bonusContainer.transform.Find("AdditionalText").GetComponent<UILabel>();
		additionalTextLocalized = bonusItemInfo.FormatControlText(additionalText);
		SetControlProperties(additionalText, additionalTextLabel);
		
		additionalTextLabel.text =  additionalTextLocalized;

		additionalSecondTextLabel = bonusContainer.transform.Find("AdditionalSecondText").GetComponent<UILabel>();
		additionalSecondTextLocalized = bonusItemInfo.FormatControlText(additionalSecondText);
		SetControlProperties(additionalSecondText, additionalSecondTextLabel);
		
		additionalSecondTextLabel.text = additionalSecondTextLocalized;

		bonusValueTextLabel = bonusContainer.transform.Find("Value").GetComponent<UILabel>();
		SetControlProperties(centralText, bonusValueTextLabel);
		
		bonusValue = bonusItemInfo.FormatControlText(centralText);
		bonusValueTextLabel.text = bonusValue;
	}

	/// <summary>
	/// Shows the vip bonus.
	/// </summary>
	/// <param name="bonusContainer">Bonus container.</param>
	private void ShowVipBonus(GameObject bonusContainer) {
		// The VIP second value and text always come from index 1, whatever random index ShowBonus
		// used. They fill Value_2 and AdditionalText_2 and overwrite the additionalTextLocalized
		// and bonusValue fields.
		BonusPopupControl central2Text = bonusItemInfo.GetPopupControl(BonusPopupSections.CentralText, 1);
		BonusPopupControl additional2Text = bonusItemInfo.GetPopupControl(BonusPopupSections.AdditionalText, 1);

		bonusContainer.SetActive(true);

		UILabel additionalText2Label = bonusContainer.transform.Find("AdditionalText_2").GetComponent<UILabel>();
		additionalTextLocalized = bonusItemInfo.FormatControlText(additional2Text);
		SetControlProperties(additional2Text, additionalText2Label);
		
		additionalText2Label.text = additionalTextLocalized;

		UILabel bonusValueText2Label = bonusContainer.transform.Find("Value_2").GetComponent<UILabel>();
		bonusValue = bonusItemInfo.FormatControlText(central2Text);
		SetControlProperties(central2Text, bonusValueText2Label);
		
		bonusValueText2Label.text = bonusValue;
	}

	/// <summary>
	/// Sets the bonus button properties.
	/// </summary>
	private void SetBonusButtonProperties() {
		// The button always uses index 0. An empty Text falls back to the
		// "popup_bonus_default_btn" localization key.
		BonusPopupControl getButton = bonusItemInfo.GetPopupControl(BonusPopupSections.GetButton, 0);
		
		GetBonusButtonLabel.text = Localization.Get(!string.IsNullOrEmpty(getButton.Text) ? getButton.Text : "popup_bonus_default_btn");
		SetControlCoordinates(GetBonusButton, getButton.Anchor);
	}

	/// <summary>
	/// Sets the control properties.
	/// </summary>
	/// <param name="control">Control.</param>
	/// <param name="label">Label.</param>
	private void SetControlProperties(BonusPopupControl control, UILabel label) {
		// A Size of 0 or below keeps the prefab font size, and a null Anchor keeps the prefab
		// layout.
		if (control.Size > 0) {
			label.fontSize = control.Size;
		}

		if (control.Anchor != null) {
			SetControlCoordinates(label.gameObject, control.Anchor);
		}
	}

	/// <summary>
	/// Sets the control coordinates.
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="anchors">Anchors.</param>
	private void SetControlCoordinates(GameObject go, BonusAnchor anchors) {
		// Relative values are fractions of the anchor target, with 0 at the left or bottom edge
		// and 1 at the right or top. They take effect only after ResetAndUpdateAnchors.
		var widget = go.GetComponent<UIWidget>();
		widget.leftAnchor.relative = anchors.Left;
		widget.rightAnchor.relative = anchors.Right;
		widget.bottomAnchor.relative = anchors.Bottom;
		widget.topAnchor.relative = anchors.Top;
		widget.ResetAndUpdateAnchors();
	}

	/// <summary>
	/// Gets the bonus.
	/// </summary>
	public void GetBonus() {
		// Game hall bonuses only broadcast EVENT_HALL_BONUS_POPUP_CLOSED and close. They neither
		// change the payment type nor send EVENT_BONUS_TAKEN.
		if (bonusItemInfo.IsGameHall()) {
			EventMessenger.Broadcast(EventMessenger.EVENT_HALL_BONUS_POPUP_CLOSED);
			PopupManager.Close("BonusLocalizedPopupTemplate");
			return;
		}

		// For the welcome bonus, a Mobile or QIWI type already chosen in the cashier is kept.
		// Otherwise the bonus's own type applies, and unknown values give CreditCard.
		if (bonusItemInfo.GetSysName().Equals("eightdays1")
		    && (session.CashierInPaymentType == UI.Cashbox.PaymentType.Mobile || session.CashierInPaymentType == UI.Cashbox.PaymentType.QIWI)) {
			LogUtil.D(string.Format("Use selected before payment type => {0}", session.CashierInPaymentType));
		}
		else 
		{
			switch (bonusItemInfo.GetPaymentType().ToLower()) {
			case "cc":
				session.CashierInPaymentType = UI.Cashbox.PaymentType.CreditCard;
				break;
			case "qiwi":
				session.CashierInPaymentType = UI.Cashbox.PaymentType.QIWI;
				break;
			case "mk":
				session.CashierInPaymentType = UI.Cashbox.PaymentType.Mobile;
				break;
			default: // Default credit card.
				session.CashierInPaymentType = UI.Cashbox.PaymentType.CreditCard;
				break;
			}
		}
		
		// Sent after the payment type is set, so listeners of EVENT_BONUS_TAKEN see the chosen type
		// along with the sum.
		EventMessenger.Broadcast<int>(EventMessenger.EVENT_BONUS_TAKEN, sum);
		PopupManager.Close("BonusLocalizedPopupTemplate");
	}

	/// <summary>
	/// Closes the popup.
	/// </summary>
	public void ClosePopup() {
		if (bonusItemInfo.IsGameHall()) {
			EventMessenger.Broadcast(EventMessenger.EVENT_HALL_BONUS_POPUP_CLOSED);
		}

		PopupManager.Close("BonusLocalizedPopupTemplate");
	}

	/// <summary>
	/// Remaining time coroutine.
	/// </summary>
	/// <param name="leftSeconds">Left seconds.</param>
	private IEnumerator RemainingTimeCountdown(int leftSeconds) {
		// Decrements before drawing, so the first value shown is one second less. For example,
		// 3661 shows 01:00:00 first. The hours hold the whole days too, so 90000 s shows 24:59:59.
		// The loop stops at 00:00:00.
		while (leftSeconds > 0) {
			leftSeconds--;
			
			System.TimeSpan remainingTime = System.TimeSpan.FromSeconds(leftSeconds);

			HoursLabel.text = string.Format("{0:00}", (int)remainingTime.TotalHours); 
			MinutesLabel.text = string.Format("{0:00}", remainingTime.Minutes); 
			SecondsLabel.text = string.Format("{0:00}", remainingTime.Seconds); 
			
			yield return new WaitForSeconds(1);
		}
	}

	void OnDestroy() {
		// Drops the texture reference held by bonusItemInfo when the popup is destroyed.
		bonusItemInfo.Image = null;
	}
}
