/*
 * Shows one page of cashier history as a grid of rows and moves between pages. Entries from
 * session.CashierFullList become UnitedHistoryItem records, which ParseCashierHistory sorts newest
 * first and hands to ChangePage and FillGrid to draw. The page buttons change currentPage and call
 * GetDataForCurrentPage, which requests that page from the server, rebuilds the grid and then
 * refreshes balance, page count and navigation. The same rebuild runs whenever
 * EVENT_CASHIER_HISTORY_LOADED is broadcast.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using DalveRa;
using DateUtil = DalveRa.DateUtil;

public class CashHistoryController : MonoBehaviour {

	public GameObject historyItemGO;
	public UIGrid contentGrid;
	public GameObject navigation;
	public GameObject operationsHistoryTable;

	/// <summary>
	/// Cleared and refilled on each parse with everything the session list held; FillGrid draws all
	/// of it.
	/// </summary>
	private List<UnitedHistoryItem> allHistoryList = new List<UnitedHistoryItem>();
	/// <summary>
	/// One-based page number, shown in CurrentPage and sent with each page request; NextPage and
	/// PreviousPage keep it within 1..totalPages.
	/// </summary>
	private int currentPage = 1;
	
	private UILabel currentPageLbl;
	private UILabel totalPagesLbl;
	
	/// <summary>
	/// Copied from session.HistoryPagesCount in Start and after every page load; it bounds NextPage
	/// and LastPage.
	/// </summary>
	private int totalPages;
	
	private SessionData session = SessionData.Instance;
	
	void Start() {
		// EVENT_CASHIER_HISTORY_LOADED rebuilds the grid from session data. EVENT_CASHOUT_CANCELED,
		// which a row sends after a cancel, reloads balance and the current page. Both are removed
		// in OnDestroy.
		EventMessenger.AddListener(EventMessenger.EVENT_CASHIER_HISTORY_LOADED, ParseCashierHistory);
		EventMessenger.AddListener(EventMessenger.EVENT_CASHOUT_CANCELED, ReloadCashierAllHistory);

		navigation.SetActive(false);
		// Both labels are found by child name under navigation, so if CurrentPage or TotalPages is
		// renamed, GetComponent is called on null and throws.
		currentPageLbl = navigation.transform.Find("CurrentPage").GetComponent<UILabel>();
		totalPagesLbl = navigation.transform.Find("TotalPages").GetComponent<UILabel>();

		totalPages = session.HistoryPagesCount;

		// ParseCashierHistory ends with its own ChangePage call; the ChangePage below redraws the
		// same list.
		ParseCashierHistory();

		ChangePage();
		ShowNavigation(totalPages);
	}

	void OnDestroy() {
		EventMessenger.RemoveListener(EventMessenger.EVENT_CASHOUT_CANCELED, ReloadCashierAllHistory);
		EventMessenger.RemoveListener(EventMessenger.EVENT_CASHIER_HISTORY_LOADED, ParseCashierHistory);
	}

	/// <summary>
	/// Reloads the cashier all history.
	/// </summary>
	private void ReloadCashierAllHistory() {
		if (session.CashierFullList != null) {
			session.CashierFullList.Clear();
		}
		
		// The page is requested only after the balance call returns, so the top bar is refreshed
		// before the rows are rebuilt.
		ServerHelper.GetBalance(delegate {
			TopBar.Instance.Refresh(false);

			GetDataForCurrentPage();
		});
	}
	
	/// <summary>
	/// Shows the navigation.
	/// </summary>
	/// <param name="pagesCount">Pages count.</param>
	private void ShowNavigation(int pagesCount) {
		// Only ever turns navigation on; with one page or none it stays as Start left it, hidden.
		if (pagesCount > 1) {
			navigation.SetActive(true);
			totalPagesLbl.text = pagesCount.ToString();
		}
	}

	/// <summary>
	/// Parses the cashier history.
	/// </summary>
	private void ParseCashierHistory() {
		if (allHistoryList.Count > 0) {
			allHistoryList.Clear();
		}

		string method, direction, status, name, requisites;
		long date;
		// session.CashierFullList must not be null here, because foreach over a null list throws.
		foreach (Server.Response.Cashier.CashierFullHistoryItem item in session.CashierFullList) {
			method = item.MethodSysName;
			name = item.Name;
			status = string.Empty;
			requisites = string.Empty;
			date = item.Date;

			// Outplayed or bonus entries with a zero Bonus get an empty direction, so the row
			// shows no arrow; other entries pass their SysName, which the row matches against "+"
			// and "-".
			if ((item.SysName.StartsWith("outplayed_") || item.SysName.StartsWith("bonus_")) && item.Bonus == 0d) {
				status = string.Empty;
				direction = string.Empty;
			} else {
				status = string.Empty;
				direction = item.SysName;
			}
			
			// Transaction data, when present, supplies requisites and status, and a non-null
			// ProcDate replaces the entry date used for display and sorting.
			if (item.TransactionData != null) {
				requisites = item.TransactionData.Requisites;
				status = item.TransactionData.Status;
				if (item.TransactionData.ProcDate != null) {
					date = (long)item.TransactionData.ProcDate;
				}
			}

			UnitedHistoryItem historyItem = new UnitedHistoryItem {
				Id = item.Id,
				SysName = item.SysName,
				Name = name,
				Sum = item.Sum,
				Bonus = item.Bonus,
				Date = date,
				Direction = direction,
				Method = method,
				Status = status,
				Requisites = requisites
			};

			allHistoryList.Add(historyItem);
		}

		// Newest date first, with ties broken by descending Id, compared as a number.
		allHistoryList.Sort(delegate(UnitedHistoryItem i1, UnitedHistoryItem i2) {
			if (!(i1.Date.Equals(i2.Date))) {
				return -1 * i1.Date.CompareTo(i2.Date);
			}
			
			// For example, equal dates with Ids "9" and "10" put "10" first, where a string
			// comparison would put "9" first; Ids must parse as long or long.Parse throws.
			return -1 * long.Parse(i1.Id).CompareTo(long.Parse(i2.Id));
		});
		
		ChangePage();
	}
	
	/// <summary>
	/// Changes the page.
	/// </summary>
	private void ChangePage() {
		currentPageLbl.text = currentPage.ToString();		
		// The whole list is drawn with no slicing; currentPage only reaches the label here and the
		// server request in GetDataForCurrentPage.
		FillGrid(allHistoryList);
	}
	
	/// <summary>
	/// Gets the data for current page.
	/// </summary>
	private void GetDataForCurrentPage() {
		// The system popup stays open through both server calls and is closed only in the
		// innermost callback.
		PopupManager.OpenSystemPopup();
		
		ServerHelper.CashierFullHistory(currentPage, delegate {
			ParseCashierHistory();
			
			ServerHelper.GetBalance(delegate() {
				TopBar.Instance.UpdateBonusData(SessionData.Instance.UserData.Bonus);
				TopBar.Instance.UpdateBalance(SessionData.Instance.Balance, false);

				totalPages = session.HistoryPagesCount;
				ShowNavigation(totalPages);
				
				PopupManager.CloseSystemPopup();
			});
		});
	}
	
	/// <summary>
	/// Fills the grid.
	/// </summary>
	/// <param name="items">Items.</param>
	private void FillGrid(List<UnitedHistoryItem> items) {
		// Old rows are destroyed first, so each call shows only the given items.
		RemoveAllItems();
		
		for (int i = 0; i < items.Count; i++) {
			UnitedHistoryItem item = items[i];
			
			GameObject currentItem = NGUITools.AddChild(contentGrid.gameObject, historyItemGO);
			// The line number passed is the zero-based position in the sorted list.
			currentItem.GetComponent<CashHistoryItemController>().FillItem(i, item);

			UIWidget currentWidget = currentItem.GetComponent<UIWidget>();
			if (currentWidget != null) {
				currentWidget.SetAnchor(operationsHistoryTable);
				currentWidget.SetAnchor((Transform)null);
				currentWidget.ResetAndUpdateAnchors();
			}
		}
		
		// Depth is applied after all rows are added so every new child gets it; Reposition runs
		// last to lay out the full set.
		PopupManager.SetDepthForChild(contentGrid.gameObject, 2);
		
		contentGrid.Reposition();
	}
	
	/// <summary>
	/// Removes the all items.
	/// </summary>
	private void RemoveAllItems() {
		NGUITools.DestroyChildren(contentGrid.transform);
	}
	
	/// <summary>
	/// Next page.
	/// </summary>
	public void NextPage() {
		// Each page button sends a request only when the page would change, so clicking at an edge
		// does nothing.
		if (currentPage < totalPages) {
			currentPage++;
			GetDataForCurrentPage();
		}
	}
	
	/// <summary>
	/// Previouses the page.
	/// </summary>
	public void PreviousPage() {
		if (currentPage > 1) {
			currentPage--;
			GetDataForCurrentPage();
		}
	}
	
	/// <summary>
	/// Firsts the page.
	/// </summary>
	public void FirstPage() {
		if (currentPage != 1) {
			currentPage = 1;
			GetDataForCurrentPage();
		}
	}
	
	/// <summary>
	/// Lasts the page.
	/// </summary>
	public void LastPage() {
		if (currentPage != totalPages) {
			currentPage = totalPages;
			GetDataForCurrentPage();
		}
	}
	
	/// <summary>
	/// Refreshs the pages.
	/// </summary>
	public void RefreshPages() {
		// Requests page 1 even when already on it, unlike FirstPage.
		currentPage = 1;
		GetDataForCurrentPage();
	}
}
