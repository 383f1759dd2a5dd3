/*
 * Fills a payment popup from the session's pending payment details, and has buttons that open the
 * payment service's website or its Android store page.
 */
using UnityEngine;

public class QiwiPopupController : MonoBehaviour
{
	private const string SiteUrl = "https://qiwi.com/";
	private const string AndroidAppUrl = "market://details?id=ru.mw";
	private const string iOSAppUrl = "itms-apps://itunes.apple.com/app/id350905609";
	
	public UILabel sumLabel;
	
	public UILabel phoneNumberLabel;
	
	void Start()
	{
	    SessionData sessionData = SessionData.Instance;
	
	    // Sum is formatted as money; the phone number is shown as stored.
	    sumLabel.text = StringUtil.FormatMoney(sessionData.PaymentDetails.Sum, true);
	
	    phoneNumberLabel.text = sessionData.PaymentDetails.PhoneNumber;
	
	    // Clearing PaymentDetails makes the data single-use. It must be set again before this
	    // popup next starts, because Start dereferences it without a null check.
	    sessionData.PaymentDetails = null;
	}
	
	public void OpenMarket()
	{
		UnityEngine.Application.OpenURL (AndroidAppUrl);
	}
	
	public void OpenUrl()
	{
		UnityEngine.Application.OpenURL (SiteUrl);
	}
}
