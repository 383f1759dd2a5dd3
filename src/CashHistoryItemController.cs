using UnityEngine;

/// <summary>
/// Cash history item controller.
/// </summary>
public class CashHistoryItemController : MonoBehaviour {

	/// <summary>
	/// The item number.
	/// </summary>
	public UILabel itemNumber;

	/// <summary>
	/// The direction sprite.
	/// </summary>
	public UISprite directionSprite;

	/// <summary>
	/// The method sprite.
	/// </summary>
	public UISprite methodSprite;

	/// <summary>
	/// The item operation type icons.
	/// </summary>
	public UILabel itemOperationTypeIcons;

	/// <summary>
	/// The item operation type.
	/// </summary>
	public UILabel itemOperationType;

	/// <summary>
	/// The item sum.
	/// </summary>
	public UILabel itemSum;

	/// <summary>
	/// The item date.
	/// </summary>
	public UILabel itemDate;

	/// <summary>
	/// The item status.
	/// </summary>
	public UILabel itemStatus;

	/// <summary>
	/// The cancel button.
	/// </summary>
	public GameObject cancelButton;

	/// <summary>
	/// The history item.
	/// </summary>
	private UnitedHistoryItem historyItem;

	/// <summary>
	/// The item identifier.
	/// </summary>
	private string itemId;

	/// <summary>
	/// The status.
	/// </summary>
	private string status;

	/// <summary>
	/// Fills the item.
	/// </summary>
	/// <param name="lineNumber">Line number.</param>
	/// <param name="historyItem">History item.</param>
	public void FillItem(int lineNumber, UnitedHistoryItem historyItem) {
		// A row starts without icons. Only "+", "-" and known methods set them.
		methodSprite.spriteName = string.Empty;
		directionSprite.spriteName = string.Empty;
		
		this.historyItem = historyItem;

		itemNumber.text = historyItem.Id;
		itemId = historyItem.Id;

		status = historyItem.Status;
		
		// The direction sets the icon and text layout. Values other than "+" and "-" leave the
		// prefab text as is.
		switch (historyItem.Direction) {
		case "+":
			itemOperationTypeIcons.text = historyItem.Name;
			
			directionSprite.spriteName = "cashin_icon";
			directionSprite.enabled = true;

			itemOperationType.text = string.Empty;
			break;
		case "-":
			// NGUI markup: [A8E0FBFF] sets the colour, [sub] shrinks the requisites line, and [-]
			// restores the previous colour.
			itemOperationTypeIcons.text = string.Format("{0}\n[A8E0FBFF][sub]{1}[/sub][-]", historyItem.Name, historyItem.Requisites);

			directionSprite.spriteName = "cashout_icon";
			directionSprite.enabled = true;

			itemOperationType.text = string.Empty;
			break;
		}

		// "sms" and "mk" share one icon. An unknown method hides both icons and shows the name as
		// plain text, replacing whatever the direction switch wrote.
		switch (historyItem.Method) {
		case "sms":
			methodSprite.spriteName = "sms_icon";
			methodSprite.enabled = true;
				
			directionSprite.enabled = true;
			
			itemOperationType.text = string.Empty;
			break;
		case "cc":
			methodSprite.spriteName = "card_icon";
			methodSprite.enabled = true;

			directionSprite.enabled = true;

			itemOperationType.text = string.Empty;
			break;
		case "qiwi":
			methodSprite.spriteName = "qiwi_icon";
			methodSprite.enabled = true;
			
			directionSprite.enabled = true;
			
			itemOperationType.text = string.Empty;
			break;
		case "mk":
			methodSprite.spriteName = "sms_icon";
			methodSprite.enabled = true;
				
			directionSprite.enabled = true;
				
			itemOperationType.text = string.Empty;
			break;
		default:
			itemOperationType.text = historyItem.Name;
			
			methodSprite.enabled = false;
			directionSprite.enabled = false;

			itemOperationTypeIcons.text = string.Empty;
			break;
		}

		itemSum.text = StringUtil.FormatMoney(historyItem.Sum);
		
		itemDate.text = DalveRa.DateUtil.UnixTimestampToDate(historyItem.Date, "dd.MM.yyyy  HH:mm", true);

		// GetStatusColor reads the status field, so this must stay after it is assigned. "del" is
		// red, "fin" green, and all others white.
		itemStatus.color = GetStatusColor();

		// Only "new" shows the cancel button. An unknown status hides it and leaves the status
		// text from the prefab.
		switch (historyItem.Status) {
		case "new":
			SetItemNew();
			break;
		case "canceled":
			SetItemCancelled();
			break;
		case "ready":
			SetItemReady();
			break;
		case "outplayed":
			SetItemPlayed();
			break;
		case "del":
			SetItemDel();
			break;
		case "fin":
			SetItemFin();
			break;
		case "proc":
			SetItemProc();
			break;
		default:
			cancelButton.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Raises the delete item event.
	/// </summary>
	public void OnDeleteItem() {
		// Runs only after the server confirms. The row is marked canceled locally, and
		// EVENT_CASHOUT_CANCELED makes the history reload balance and the current page.
		ServerHelper.DeleteOutCashier(itemId, delegate() {
			historyItem.Status = "canceled";
			EventMessenger.Broadcast(EventMessenger.EVENT_CASHOUT_CANCELED);

			SetItemCancelled();
		});
	}
	
	/// <summary>
	/// Sets the item cancelled.
	/// </summary>
	private void SetItemCancelled() {
		itemStatus.text = Constants.CashOutStatusCanceled;
		cancelButton.SetActive(false);
	}

	/// <summary>
	/// Sets the item ready.
	/// </summary>
	private void SetItemReady() {
		itemStatus.text = Constants.CashOutStatusReady;
		cancelButton.SetActive(false);
	}
	
	/// <summary>
	/// Sets the item new.
	/// </summary>
	private void SetItemNew() {
		// A new entry shows no status text, only the cancel button.
		itemStatus.text = string.Empty;
		cancelButton.SetActive(true);
	}
	
	/// <summary>
	/// Sets the item played.
	/// </summary>
	private void SetItemPlayed() {
		itemStatus.text = Constants.CashBoxStatusBonusPlayed;
		cancelButton.SetActive(false);
	}
	
	/// <summary>
	/// Sets the item del.
	/// </summary>
	private void SetItemDel() {
		itemStatus.text = Constants.CashOutStatusDel;
		cancelButton.SetActive(false);
	}
	
	/// <summary>
	/// Sets the item fin.
	/// </summary>
	private void SetItemFin() {
		itemStatus.text = Constants.CashOutStatusFin;
		cancelButton.SetActive(false);
	}
	
	/// <summary>
	/// Sets the item proc.
	/// </summary>
	private void SetItemProc() {
		itemStatus.text = Constants.CashOutStatusProc;
		cancelButton.SetActive(false);
	}
	
	/// <summary>
	/// Gets the color of the status.
	/// </summary>
	/// <returns>The status color.</returns>
	public Color GetStatusColor() {
		switch (status) {
		case "del" :
			return Color.red;
		case "fin":
			return Color.green;
		default :
			return Color.white;
		}
	}
}
