/*
 * Builds the slot carousel from the session's slot list and keeps a single current position for
 * it. Start sorts the slots and runs FillSlotsGrid, which creates a tile per slot, subscribes each
 * tile's OnRefresh to Refreshed and optionally adds radio selectors. Position changes from
 * buttons, selectors or restored prefs go through SetCurrentPosition, which re-centres the
 * matching tile. Centring done by scrolling arrives as an event and goes through CenteredSlot
 * without re-centring. Until the grid is filled, those events only record the index.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DalveRa;

public class SlotsList : MonoBehaviour
{
	[Header("Bottom slot info")]
	public bool showSlotRadioSelector = false;

	[Header("Slot components")]
	public GameObject SlotItemPrefab;
	public GameObject RadioSelectorPrefab;
	public GameObject GridObject;
	public SlotsWrapContent WrapContentSlot;

    [Header("Change position controls")]
    public UIButton PreviousSlotButton;
    public UIButton NextSlotButton;

    private int SlotsActionLength;
    private SlotItemActions[] SlotsActionList;
    private List<SlotItemCenterOnClick> slotRadioSelectors;
    private GameObject RadioSelectorContainer;
    private UIGrid RadioSelectorGrid;

    private int currentPosition;
    private bool listLoaded;
	private BoxCollider Collider;
    private SpringPanel springPanel;

    /// <summary>
    /// Starts with an empty handler so Invoke works before any tile subscribes.
    /// </summary>
    public event Core.SlotRefreshItemDelegate Refreshed = (slotIndex, needCentered) => { };

    void Start()
    {
        if (PreviousSlotButton == null || NextSlotButton == null)
        {
            LogUtil.E(this, "[SlotsList] Switch slots controll not initialized");
        }

        List<SlotInfo> slots = SessionData.Instance.SlotList;

        if (showSlotRadioSelector && RadioSelectorPrefab)
        {
            RadioSelectorContainer = GameObject.Find("SlotRadioSelectorContainer");
            RadioSelectorGrid = RadioSelectorContainer.GetComponent<UIGrid>();
            slotRadioSelectors = new List<SlotItemCenterOnClick>();
        }

        if (slots != null)
        {
            // Sorting happens in place on the session's own list, ascending by UIOrder.
            slots.Sort((x, y) => x.UIOrder.CompareTo(y.UIOrder));
            StartCoroutine(FillSlotsGrid(slots));
        }

        Collider = GetComponent<BoxCollider>();
        if (Collider != null && WrapContentSlot != null)
        {
            // The collider spans five items' width and a fixed height of 400, e.g. an itemSize of
            // 220 gives a width of 1100.
            int colliderWidth = WrapContentSlot.itemSize * 5;
            Collider.center = new Vector3(0f, 0f, 1f);
            Collider.size = new Vector3(colliderWidth, 400f, 1f);
        }
        else
        {
            LogUtil.D(this, "Slot scroll view must contain collider and grid");
        }

        EventMessenger.AddListener<int>(EventMessenger.EVENT_SLOT_CENTERED, CenteredSlot);
    }

    void OnDestroy()
    {
        EventMessenger.RemoveListener<int>(EventMessenger.EVENT_SLOT_CENTERED, CenteredSlot);
    }

    IEnumerator FillSlotsGrid(List<SlotInfo> slots)
    {
        // The grid stays hidden while tiles are added and until the selector grid has been
        // repositioned.
        GridObject.SetActive(false);

        int index = 0;
        SlotsActionLength = slots.Count;
        SlotsActionList = new SlotItemActions[SlotsActionLength];

        for (int i = 0; i < SlotsActionLength; i++)
        {
            SlotInfo slotInfo = slots[i];
            GameObject slotItem = NGUITools.AddChild(GridObject, SlotItemPrefab);
            slotItem.GetComponent<SlotItemCenterOnClick>().ItemIndex = index;
            slotItem.GetComponent<SlotItemCenterOnClick>().Item = slotItem;

            SlotItemActions slotActions = slotItem.GetComponent<SlotItemActions>();
            slotActions.SlotInfo = slotInfo;
            // Each tile's index equals its position in the sorted list, the same index later
            // passed to OnRefresh.
            Refreshed += slotActions.OnRefresh;

            slotItem.SetActive(true);
            slotItem.name = slotInfo.Id;
            SlotsActionList[i] = slotActions;

            if (RadioSelectorPrefab && RadioSelectorContainer)
            {
                // A selector is made for every third slot, and for the last slot when the count is
                // a multiple of three. For example, 6 slots get selectors at 0, 3 and 5, and 7
                // slots at 0, 3 and 6.
                if (index % 3 == 0 || (index + 1 == SlotsActionLength && SlotsActionLength % 3 == 0))
                {
                    GameObject radioSelector = NGUITools.AddChild(RadioSelectorContainer, RadioSelectorPrefab);
                    SlotItemCenterOnClick selectorCenterOnClick = radioSelector.GetComponent<SlotItemCenterOnClick>();
                    selectorCenterOnClick.ItemIndex = index;
                    selectorCenterOnClick.Item = slotItem;
                    radioSelector.name = slotInfo.Id;
                    slotRadioSelectors.Add(selectorCenterOnClick);
                }
            }

            index++;
        }

        // Waiting for the end of the frame gives the new children a frame before the selector grid
        // is repositioned.
        yield return new WaitForEndOfFrame();

        if (RadioSelectorGrid)
        {
            RadioSelectorGrid.Reposition();
        }

        yield return new WaitForEndOfFrame();

        GridObject.SetActive(true);

        // The saved index is the fallback. A non-empty selectedSlotId pref overrides it by
        // matching tile names, which are slot ids, ignoring case; the pref is then cleared so it
        // applies only once.
        int lastSlotIndex = GamePrefs.GetInt("selectedSlotIndex", 0);
        string requiredSlotId = GamePrefs.GetString("selectedSlotId", string.Empty);
        if (!string.IsNullOrEmpty(requiredSlotId))
        {
            foreach (SlotItemActions slotActions in SlotsActionList)
            {
                if (slotActions.name.Equals(requiredSlotId, StringComparison.OrdinalIgnoreCase))
                {
                    lastSlotIndex = slotActions.GetComponent<SlotItemCenterOnClick>().ItemIndex;
                    break;
                }
            }
            GamePrefs.Add("selectedSlotId", string.Empty);
        }

        yield return new WaitForEndOfFrame();

        // listLoaded becomes true only after this first positioning and after springPanel is
        // fetched, which CenteredSlot needs.
        SetCurrentPosition(lastSlotIndex);
        springPanel = gameObject.GetComponent<SpringPanel>();
        listLoaded = true;
    }

    private void CenteredSlot(int slotIndex)
    {
        currentPosition = slotIndex;
        if (listLoaded)
        {
            // needCentered is false because the scroll has already centred the tile.
            RefreshItems(false);
            ChangeStateScrollControl();
            // The collider's centre moves opposite to the panel's spring target, so it follows the
            // scrolled content.
            Collider.center = springPanel.target * -1f;
        }
    }

    public int GetCurrentPosition()
    {
        return currentPosition;
    }

    public void SetCurrentPosition(int position)
    {
        currentPosition = position;
        RefreshItems(true);
        ChangeStateScrollControl();
    }

    public void NextSlot()
    {
        LogUtil.D("Next slot action");
        currentPosition++;
        // Moving past either end wraps: with 5 slots, next from 4 goes to 0 and previous from 0
        // goes to 4.
        if (currentPosition > SlotsActionLength - 1)
        {
            currentPosition = 0;
        }
        SetCurrentPosition(currentPosition);
    }

    public void PreviousSlot()
    {
        LogUtil.D("Prev slot action");
        currentPosition--;
        if (currentPosition < 0)
        {
            currentPosition = SlotsActionLength - 1;
        }
        SetCurrentPosition(currentPosition);
    }

    public void ChangeStateScrollControl()
    {
        if (showSlotRadioSelector && slotRadioSelectors != null)
        {
            foreach (SlotItemCenterOnClick radioSelector in slotRadioSelectors)
            {
                if (radioSelector != null)
                {
                    // All selectors are re-enabled, then the one for the current position is
                    // disabled to mark it as selected.
                    radioSelector.Button.isEnabled = true;
                    radioSelector.Collider.enabled = true;
                }
            }

            // GetCurrentPositionWithLimit picks which selector to disable.
            slotRadioSelectors[GetCurrentPositionWithLimit()].Button.isEnabled = false;
            slotRadioSelectors[GetCurrentPositionWithLimit()].Collider.enabled = false;
        }

        for (int i = 0; i < SlotsActionLength; i++)
        {
            if (currentPosition != i)
            {
                // Download buttons are hidden on every tile except the current one.
                SlotsActionList[i].DownloadButton.SetActive(false);
            }
        }
    }

    private void RefreshItems(bool needCentered = true)
    {
        Refreshed.Invoke(currentPosition, needCentered);
    }

    private int GetCurrentPositionWithLimit()
    {
        // (currentPosition + 1) / 3 is integer division, so Ceil gets a whole number: positions 0
        // and 1 give 0, 2 to 4 give 1, and 5 to 7 give 2.
        return (int)Mathf.Ceil((currentPosition + 1) / 3);
    }
}
