/*
 * Opens the named popup on click. With CheckOpenedPopup on, nothing opens while any popup is
 * already open.
 */
using System;
using UnityEngine;

public class OpenPopup : MonoBehaviour
{
    public String popupName;

    public bool CheckOpenedPopup = true;

    void OnClick()
    {
        LogUtil.D("[OpenPopup] OnClick: Popup name => " + popupName);
        // The condition reduces to: the name is set and (CheckOpenedPopup is off or no popup is
        // open).
        if (!String.IsNullOrEmpty(popupName) && (CheckOpenedPopup && !PopupManager.IsOpenedPopupExist() || !CheckOpenedPopup))
        {
            PopupManager.Open(popupName);
        }
        else
        {
            LogUtil.D("[OpenPopup] OnClick: No name popup");
        }
    }
}
