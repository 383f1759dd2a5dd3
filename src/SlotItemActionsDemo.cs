/*
 * Demo-mode slot tile that plays without downloads or server calls. Start finds the slot's
 * SlotInfo by stripping the -fun suffix from SlotId, and OnRefresh centres the tile when its index
 * matches. Play prepares offline storage and records the demo slot before opening the slot menu.
 */
using UnityEngine;
using System;
using DalveRa;

public class SlotItemActionsDemo : BaseController
{
    public UI2DSprite Icon;
    public GameObject ProgressBar;
    public BoxCollider SlotCollider;
    public string SlotId;

    private bool initialized;
    private SlotItemCenterOnClick CenterOnClick;
    private ProgressBar ProgressBarController;
    public SlotInfo SlotInfo;
    public UIButton RootButton;
    public UI2DSprite DownloadedSprite;

    void Start()
    {
        // For example, a SlotId of abc-fun looks up slot abc. No match leaves SlotInfo null, which
        // makes Play return early.
        SlotInfo = this.session.SlotVariables.Slots.Find((s) => s.Id == SlotId.Replace("-fun", string.Empty));
        initialized = false;
        this.CenterOnClick = this.gameObject.GetComponent<SlotItemCenterOnClick>();

        if (this.ProgressBar != null && ProgressBarController == null)
        {
            this.ProgressBarController = this.ProgressBar.GetComponent<ProgressBar>();
        }

        RefreshSlotItem();
    }

    public void OnRefresh(int slotIndex, bool needSound)
    {
        if (slotIndex == CenterOnClick.ItemIndex)
        { 
            CenterOnClick.DoCenter();
            LogUtil.D(string.Format("Slot index [{0}] do center", slotIndex));
        }

        RefreshSlotItem();
    }

    public void RefreshSlotItem()
    {
        // isEnable is fixed at true, so the button, downloaded sprite and icon are always drawn
        // white.
        bool isEnable = true;

        if (RootButton != null)
        {
            RootButton.hover = isEnable ? Color.white : Color.grey;
            RootButton.defaultColor = isEnable ? Color.white : Color.grey;
        }

        
        if (DownloadedSprite != null)
        {
            DownloadedSprite.color = isEnable ? Color.white : Color.grey;
        }

        if (Icon != null)
        {
            Icon.color = isEnable ? Color.white : Color.grey;
        }

        if (!initialized)
        {
            initialized = true;
        }
    }

    public void PlayReal()
    {
        Play(false);
    }
    public void PlayFun()
    {
        Play(true);
    }
    private void Play(bool isFun)
    {
        if (SlotInfo == null)
        {
            return;
        }

        OfflineModeStorage.Init(SlotInfo.Id);

        // The stored id carries the -fun suffix again, e.g. abc becomes abc-fun, while
        // OfflineModeStorage gets the plain id.
        GamePrefs.Add("selectedSlot", GetDemoSlotId());
        GamePrefs.Add("selectedSlotIndex", this.CenterOnClick != null ? this.CenterOnClick.ItemIndex : 0);

        LogUtil.D(this, String.Format("Starting game [Id: {0}, name: {1}, minLevel: {2}]", SlotInfo.Id, SlotInfo.Name, SlotInfo.MinLevel));

        OpenSlotMenu();
    }

    private string GetDemoSlotId()
    {
        return SlotInfo.Id + "-fun";
    }
}
