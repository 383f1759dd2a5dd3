/*
 * Backs a download prompt. The caller sets its texts and an action, and StartDownload runs that
 * action and then closes the popup, whose name depends on real or demo mode.
 */
using System;
using UnityEngine;

public class DownloadSlotController : MonoBehaviour
{
    public UILabel title;
    public UILabel description;
    private Action downloadAction;
    
    public void SetText(String title, String description)
    {
        // A null label, or a null or empty text, is skipped, so the label keeps its current text.
        if (this.title != null && !String.IsNullOrEmpty(title))
        {
            this.title.text = title;
        }
        if (this.description != null && !String.IsNullOrEmpty(description))
        {
            this.description.text = description;
        }
    }

    public void SetDownloadAction(Action action)
    {
        downloadAction = action;
    }
    
    public void StartDownload()
    {
        if (downloadAction != null)
        {
            downloadAction();
        }
        
        String popupName = SessionData.Instance.IsRealMode ? "DownloadSlot" : "DownloadSlotDemo";
        
        PopupManager.Close(popupName);
    }
}
