/*
 * Handles demo coin purchases through the store plugin and the selection of cashier rows.
 * PerformPurchase shows the system preloader and buys the product built from the coin count. On
 * success it credits the balance locally in offline mode, or through the server otherwise. Each
 * item controller listens for a shared selection event, so selecting one row clears the others and
 * stores its Id in SessionData.
 */
using System;
using Prime31;
using Server;
using UnityEngine;

public class DemoCashierController : BaseController
{
    public GameObject Grid;
    public GameObject Row;

    public void PerformPurchase(string coins)
    {
        PopupManager.OpenSystemPopup();

        String item = string.Format(Constants.PurchaseItemFormat, coins);
        // coins must be a decimal integer string such as "500"; Int32.Parse throws on anything
        // else, before the purchase is requested.
        int amount = Int32.Parse(coins);
        LogUtil.D(string.Format("[DemoCashierController] Cashier item index: [{0}]", item));
        IAP.purchaseConsumableProduct(item, (didSucceed, error) =>
        {
            LogUtil.D(string.Format("[DemoCashierController] purchasing product [{0}] result: [{1}]", item, didSucceed));
            if (didSucceed)
            {
                // Offline, the amount goes straight into the session balance and every popup, the
                // preloader included, is closed. Online, the server updates the balance, and the
                // display refreshes only when it reports success.
                if (session.IsOfflineMode)
                {
                    session.Balance += amount;
                    RefreshBalance();
                    PopupManager.CloseAllPopups();
                }
                else
                {
                    ServerHelper.UpdateFunBalance(amount, success =>
                    {
                        if (success)
                        {
                            RefreshBalance();
                        }
                    });
                }
            }
            else
            {
                LogUtil.D(string.Format("[DemoCashierController] purchasing error [{0}]", error));
                // A failed purchase only removes the preloader; the balance is not touched.
                PopupManager.CloseSystemPopup();
            }
        });
    }

    /// <summary>
    /// Redraws the top bar. In the slot menu scene it also copies the new Balance into
    /// TempUserBalance.
    /// </summary>
    private void RefreshBalance()
    {
        TopBarDemo.Instance.Refresh();
        if (session.IsSlotMenuScene)
        {
            TopBarDemo.Instance.Refresh();
            session.TempUserBalance = session.Balance;
        }
    }
}

/// <summary>
/// Plain data for one cashier row: Coins and Price are shown as given, and Id is what SelectItem
/// stores as the chosen purchase item.
/// </summary>
public class DemoCashierItem
{
    public String Id;
    public String Coins;
    public String Price;
}


/// <summary>
/// Item controller of DemoCashier.
/// </summary>
public class DemoCashierItemController : BaseController
{
    private DemoCashierItem Item;
    
    public GameObject Background;
    public GameObject SelectedCheckbox;
    public UILabel CoinsAmount;
    public UILabel Price;
    
    void Start()
    {
        // The subscription lasts from Start to OnDestroy, so a destroyed row no longer reacts to
        // selection changes.
        EventMessenger.AddListener(EventMessenger.EVENT_SELECTION_CHANGED, DeselectItem);
    }
    
    void OnDestroy()
    {
        EventMessenger.RemoveListener(EventMessenger.EVENT_SELECTION_CHANGED, DeselectItem);
    }

    /// <summary>
    /// Init item with text and selecting.
    /// </summary>
    /// <param name="selected">if true, is selected</param>
    /// <param name="item">item container to fill.</param>
    public void Init(bool selected, DemoCashierItem item)
    {
        Item = item;
        CoinsAmount.text = item.Coins;
        Price.text = item.Price;
        
        if (selected)
        {
            SelectItem();
        }
    }

    /// <summary>
    /// Selects item.
    /// </summary>
    public void SelectItem()
    {
        // The broadcast comes first, so every subscribed row, this one included, hides its
        // highlight. Only then is this row's highlight turned on, which leaves just this row
        // marked.
        EventMessenger.Broadcast(EventMessenger.EVENT_SELECTION_CHANGED);
        
        Background.SetActive(true);
        SelectedCheckbox.SetActive(true);
        
        // Replaces the Id stored by any earlier selection.
        SessionData.Instance.DemoPurchaseItem = Item.Id;
    }

    /// <summary>
    /// Deselects item.
    /// </summary>
    private void DeselectItem()
    {
        Background.SetActive(false);
        SelectedCheckbox.SetActive(false);
    }
}
