/*
 * Opens the cashbox screen: Awake hides the cash-in, cash-out and history containers and both
 * backgrounds. Start keeps a system popup up while it loads settings, bonuses, history page 1,
 * balance and user info, each call nested in the previous one's callback, then updates the top bar
 * and shows cash-in. SwitchContainer turns on the backgrounds and shows one container at a time by
 * name.
 */
using UnityEngine;
using DalveRa;

namespace UI.Cashbox {
	public class CashboxController : BaseController {

		public GameObject CashInContainer;
		public GameObject CashOutContainer;
		public GameObject HistoryContainer;

		public UI2DSprite MainBackground;
		public UISprite AdditionalBackground;

		private BonusPopupController bonusPopupController;

		void Awake() {
			CashInContainer.SetActive(false);
			CashOutContainer.SetActive(false);
			HistoryContainer.SetActive(false);

			AdditionalBackground.enabled = false;
			MainBackground.enabled = false;
		}

		void Start() {
			PopupManager.OpenSystemPopup();
			bonusPopupController = gameObject.GetComponent<BonusPopupController>();
			 
			ServerHelper.GetCashierFullSettings( delegate() {
				ServerHelper.GetBonuses( delegate() {
					// Cash-in is initialized only after settings and bonuses have loaded, before
					// history and balance are fetched.
					CashInContainer.GetComponent<CashInController>().Init();
					ServerHelper.CashierFullHistory(1, delegate {
						ServerHelper.GetBalance( delegate() {
							ServerHelper.GetUserInfo( delegate() {
								TopBar.Instance.UpdateLevelData(session.UserData.Level);
								TopBar.Instance.UpdateBonusData(session.UserData.Bonus);
								TopBar.Instance.UpdateBalance( session.Balance, false );
								TopBar.Instance.Refresh(false);

								// This class closes the system popup itself only when no
								// BonusPopupController is attached; otherwise it calls that
								// controller's Init instead.
								if (bonusPopupController != null) {
									bonusPopupController.Init();
								} else {
									PopupManager.CloseSystemPopup();
								}
								SwitchContainer(CashInContainer.transform.name);
							});
						});
					});
				});
			});
		}

		/// <summary>
		/// Refreshs the history.
		/// </summary>
		private void RefreshHistory() {
			PopupManager.OpenSystemPopup();
			
			ServerHelper.CashierFullHistory(1, delegate {
				PopupManager.CloseSystemPopup();
			});
		}

		public void SwitchContainer(string ObjectName) {
			AdditionalBackground.enabled = true;
			MainBackground.enabled = true;

			// Any name other than the two cases, including the cash-in container's own name, shows
			// cash-in.
			switch(ObjectName) {
			case "CashOutContainer":
				CashInContainer.SetActive(false);
				CashOutContainer.SetActive(true);
				HistoryContainer.SetActive(false);
				break;
			case "HistoryContainer":
				// RefreshHistory and RefreshPages each request page 1, each with its own system
				// popup.
				RefreshHistory();

				CashInContainer.SetActive(false);
				CashOutContainer.SetActive(false);
				HistoryContainer.SetActive(true);

				HistoryContainer.GetComponent<CashHistoryController>().RefreshPages();
				break;
			default:
				CashInContainer.SetActive(true);
				CashOutContainer.SetActive(false);
				HistoryContainer.SetActive(false);
				break;
			}
		}
		
		void OnDestroy() {
			// The slot reset runs only when the session flags the slot menu scene.
			if(session.IsSlotMenuScene) {
				CommonHelper.SlotController.ResetSlot();
				CommonHelper.SlotController.ResetGameState();
				CommonHelper.SlotController.UnHoldFreeSpin();
			}
		}
	}
}
