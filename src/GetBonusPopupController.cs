using UnityEngine;
using DalveRa;

/// <summary>
/// Get bonus popup controller.
/// </summary>
public class GetBonusPopupController : MonoBehaviour {

	/// <summary>
	/// The text label.
	/// </summary>
	public UILabel textLabel;
	
	/// <summary>
	/// The sum label.
	/// </summary>
	public UILabel sumLabel;

	/// <summary>
	/// The fake balance.
	/// </summary>
	private double FakeBalance;

	/// <summary>
	/// The name of the sys.
	/// </summary>
	private string SysName;

	/// <summary>
	/// The received bonus.
	/// </summary>
	private double ReceivedBonus;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start(){
		SessionData session = SessionData.Instance;

		SysName = session.ReceivedBonus.SysName;
		LogUtil.D("[GetBonusPopupController] sys name => " + SysName);

		// This branch and the one in Close are paired: Start lowers the displayed balance and
		// Close adds ReceivedBonus back, so any change to one must match the other.
		if (IsChargeAfterClosing()) {
			ReceivedBonus = session.ReceivedBonus.Sum.Value;
			// Displayed balance excludes the current win and the bonus. For example, 1000 - 50 -
			// 100 = 850 is shown now, and Close shows 950.
			FakeBalance = session.TempUserBalance - GameState.CurrentGame.TotalWinScore - ReceivedBonus;
			
			TopBar.Instance.UpdateBalance(FakeBalance, false);
		}

		textLabel.text = string.Format(Localization.Get("popup_get_bonus_text"), session.ReceivedBonus.Title);

		sumLabel.text = StringUtil.FormatMoney(session.ReceivedBonus.Sum.Value);

		// Clearing the session bonus must stay after Title and Sum are read. Any later read of
		// session.ReceivedBonus gets null until it is set again.
		session.ReceivedBonus = null;
	}
	
	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close(){
		if (IsChargeAfterClosing()) {
			TopBar.Instance.UpdateBalance(FakeBalance + ReceivedBonus, true);
		}

		PopupManager.Close("GetBonusPopup");
	}

	/// <summary>
	/// Determines whether this instance is charge after closing.
	/// </summary>
	/// <returns><c>true</c> if this instance is charge after closing; otherwise, <c>false</c>.</returns>
	private bool IsChargeAfterClosing() {
		return false;
	}
}
