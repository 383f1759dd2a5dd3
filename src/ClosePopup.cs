/*
 * Closes the popup that holds this button when it is clicked, using that popup's object name as
 * the key for PopupManager.
 */
using System;
using UnityEngine;
using DalveRa;

public class ClosePopup : MonoBehaviour
{
    public GameObject Popup;
    
    private GameObject PopupPanel;
    private GameObject CurrentPopup;
	private String CurrentName;

    void Start()
    {
        if (gameObject)
        {
            // By default the popup is this button's parent object; a Popup assigned in the
            // inspector replaces it.
            CurrentPopup = gameObject.transform.parent.gameObject;
            
            // use the popup set in the inspector, if any
            if (Popup)
            {
                CurrentPopup = Popup;
            }

            CurrentName = CurrentPopup.name;
            PopupPanel = CurrentPopup.transform.parent.gameObject;
            LogUtil.D("[ClosePopup] PopupPanel => "+PopupPanel);
        }
    }
    
    void OnClick()
    {
		// If Start recorded no name, the parent's name is used instead.
		PopupManager.Close(String.IsNullOrEmpty(CurrentName) ? transform.parent.name : CurrentName);
    }
}
