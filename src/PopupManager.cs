/*
 * Manages popups shown under one scene object. Static methods load prefabs by name from Resources,
 * instantiate them as children of the manager's object, and record them in an ordered name list
 * and a name-to-instance dictionary that must stay in step. After each open, NGUI widget depths
 * are rewritten so later popups get higher depths and the system preloader the highest. Static
 * calls go through the Manager captured in Awake, so a PopupManager must have awoken in the scene
 * first. SessionData.IsPopupShowed mirrors whether any popup is open.
 */
using DalveRa;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    public static GameObject Instance;
    /// <summary>
    /// The component behind the static API; Open, Close and the other static calls dereference it.
    /// </summary>
    private static PopupManager Manager;

    /// <summary>
    /// Read once when the class is initialized, not on each call.
    /// </summary>
    public static SessionData session = SessionData.Instance;

    /// <summary>
    /// Keeps opening order, which sets each popup's depth multiplier and decides which popup
    /// becomes current after a close.
    /// </summary>
    private static List<String> OpenedPopupNames = new List<String>();
    /// <summary>
    /// Keyed by the same names as OpenedPopupNames; every add and remove touches both collections
    /// together.
    /// </summary>
    private static IDictionary<String, GameObject> OpenedPopupsObjects = new Dictionary<String, GameObject>();

    private static String CurrentPopupName;
    
    void Awake ()
    {
        Instance = this.gameObject;
        Manager = Instance.GetComponent<PopupManager>();
        // A new manager starts with no popups shown.
        session.IsPopupShowed = false;
    }

    void Update()
    {
        // Restores the static references if they were cleared while this object lives.
        if (Instance == null)
        {
            Instance = this.gameObject;
        }
        if (Manager == null)
        {
            Manager = Instance.GetComponent<PopupManager>();
        }
    }

    public static void Open(String popupName)
    {
        if (!String.IsNullOrEmpty(popupName))
        {
            // In offline mode both lost-connection variants are suppressed, since StartsWith
            // matches "LostConnection" and "LostConnectionDemo".
            if (popupName.StartsWith("LostConnection") && session.IsOfflineMode)
            {
                return;
            }
        
            // The two lost-connection popups exclude each other: opening one closes the other.
            if (popupName.Equals("LostConnectionDemo") && IsPopupOpened("LostConnection"))
            {
                Close("LostConnection");
            }
        
            if (popupName.Equals("LostConnection") && IsPopupOpened("LostConnectionDemo"))
            {
                Close("LostConnectionDemo");
            }
            
            // A lost-connection popup also removes the preloader, so it is not covered by it.
            if (popupName.Equals("LostConnection") || popupName.Equals("LostConnectionDemo"))
            {
                CloseSystemPopup();
            }
        
            // Opening any popup through this path first stops autoplay in the slot menu scene.
            Manager.DisableAutoPlay();
            Manager.OpenPopup(popupName);
        }
    }
    
    public static void OpenSystemPopup()
    {
        Manager.OpenPopup("SystemPreloader");
    }
    
    public static void CloseSystemPopup()
    {
        Manager.ClosePopup("SystemPreloader");
    }

    public static void Close(String popupName)
    {
        if (!String.IsNullOrEmpty(popupName))
        {
            Manager.ClosePopup(popupName);
        }
    }

    public static void CloseAllPopups()
    {
        LogUtil.D(Manager, "Start closing all popups...");
        
        // Destroys every child of the manager's object, not only the tracked popups, and then
        // resets all the bookkeeping.
        NGUITools.DestroyChildren(Instance.transform);
        CurrentPopupName = String.Empty;
        OpenedPopupNames.Clear();
        OpenedPopupsObjects.Clear();

        session.IsPopupShowed = false;

        // Lets Unity free the prefab assets of the destroyed popups.
        Resources.UnloadUnusedAssets();

        LogUtil.D(Manager, "Finish closing all popups.");
    }

    public static void SetDepthForChild(GameObject parent, int multiplier = 1)
    {
        Manager.SetChildDepth(parent, multiplier);
    }
    
    /// <summary>
    /// Widget depths above this are treated as already shifted and are brought back under it before
    /// a new shift is added.
    /// </summary>
    private const int MAX_DEPTH_LEVEL = 199;
    private const int DEPTH_STEP = 100;
    
    public void OpenPopup(String popupName)
    {
        // A name that is already open is logged and ignored, so each name has at most one
        // instance.
        if (!OpenedPopupNames.Contains(popupName))
        {
            GameObject popup = GetPopup(popupName);
            if (popup != null)
            {
                // The newest popup becomes the current one.
                CurrentPopupName = popupName;
                OpenedPopupNames.Add(popupName);
                // NGUITools.AddChild instantiates the prefab under the manager's object; the
                // dictionary keeps the instance, not the prefab.
                OpenedPopupsObjects.Add(popupName, NGUITools.AddChild(gameObject, popup) );
                // Every open popup is re-layered, not just the new one.
                SetAllPopupsDepth();
                session.IsPopupShowed = true;
                LogUtil.D(this, String.Format("Popup [{0}] was opened.", popupName));
            }
            else
            {
                LogUtil.D(this, String.Format("[ERROR] Popup [{0}] does not exist.", popupName));
            }
        }
        else
        {
            LogUtil.D(this, String.Format("[ERROR] Popup [{0}] is already opened.", popupName));
        }
    }
    
    private void SetAllPopupsDepth()
    {
        // The position in opening order is the multiplier: the first popup gets 0, the second 1,
        // and so on.
        int i = 0;
        foreach (String name in OpenedPopupNames)
        {
            int multiplier = i;

            if (name == "SystemPreloader")
            {
                // The preloader gets a multiplier above every index. With A, B and SystemPreloader
                // open, A gets 0, B gets 1 and the preloader gets 4.
                multiplier = OpenedPopupsObjects.Count + 1;
            }
            
            GameObject popup = OpenedPopupsObjects[name];
            if (popup != null)
            {
                UIWidget widget = popup.GetComponent<UIWidget>();
                if (widget != null)
                {
                    SetDepth(widget, multiplier);
                }

                SetChildDepth(popup, multiplier);
            }
            
            i++;
        }
    }
    
    private void SetChildDepth(GameObject parent, int multiplier)
    {
        // Walks every descendant below parent, but the parent's own widget is left alone;
        // SetAllPopupsDepth handles that one separately.
        foreach(Transform child in parent.transform)
        {
            UIWidget childWidget = child.GetComponent<UIWidget>();
            if (childWidget != null)
            {
                SetDepth(childWidget, multiplier);
            }
            
            if(child.childCount > 0)
            {
                SetChildDepth(child.gameObject, multiplier);
            }
        }
    }
    
    private void SetDepth(UIWidget widget, int multiplier)
    {
        // Example: a depth of 420 with multiplier 1 is reduced to 120 and then becomes 220.
        int startDepth = GetStartDepth(widget.depth);
        int currentDepth = GetFinishDepth(startDepth, multiplier);
        widget.depth = currentDepth;
    }
    
    private int GetStartDepth(int startDepth)
    {
        // Steps down by 100 until the value drops below 199. For example, 420 gives 320, 220 and
        // then 120, and 299 gives 199 and then 99. Values of 199 or less are returned unchanged.
        if (startDepth > MAX_DEPTH_LEVEL)
        {
            while (startDepth >= MAX_DEPTH_LEVEL)
            {
                startDepth -= DEPTH_STEP;
            }
        }
        return startDepth;
    }
    
    private int GetFinishDepth(int startDepth, int multiplier)
    {
        // Adds 100 per multiplier step; for example, a start of 120 with multiplier 3 gives 420.
        return startDepth + (DEPTH_STEP * multiplier);
    }
    
    public static String GetOpenedPopupName()
    {
        // An empty string after CloseAllPopups or after the last popup closes.
        return CurrentPopupName;
    }

    public void ClosePopup(String popupName)
    {
        // Unknown names are ignored.
        if (OpenedPopupNames.Contains(popupName))
        {
            GameObject popupObject = OpenedPopupsObjects[popupName];
            if (popupObject != null)
            {
                NGUITools.Destroy(OpenedPopupsObjects[popupName]);
            }

            // The last popup opened of those that stay open becomes the current one.
            CurrentPopupName = OpenedPopupNames.FindLast(name => name != popupName) ?? String.Empty;
            OpenedPopupNames.Remove(popupName);
            OpenedPopupsObjects.Remove(popupName);

            // The flag stays true while any popup, the preloader included, remains open.
            session.IsPopupShowed = OpenedPopupNames.Count > 0;

            Resources.UnloadUnusedAssets();

            LogUtil.D(Manager, String.Format("Popup [{0}] was closed.", popupName));
        }
    }
    
    public static bool IsPopupOpened(String popupName)
    {
        return OpenedPopupsObjects.ContainsKey(popupName);
    }
    
    public static bool IsOpenedPopupExist()
    {
        // Counts every tracked popup, the system preloader included.
        return OpenedPopupsObjects != null && OpenedPopupsObjects.Count > 0;
    }
    
    private GameObject GetPopup(String popupName)
    {
        GameObject prefab = null;
        
        try
        {
            // Prefabs are looked up by name under Resources at Prefabs/Popup. A missing asset, or
            // one that is not a GameObject, yields null, which OpenPopup logs as not existing.
            prefab = Resources.Load(String.Format("Prefabs/Popup/{0}", popupName)) as GameObject;
        }
        catch
        {
            LogUtil.E(this, String.Format("Error load prefab of popup [{0}], current opened popup [{1}]", popupName, StringUtil.Dic2Str(OpenedPopupsObjects)) );
        }
        
        return prefab;
    }
    
    private void DisableAutoPlay()
    {
        // Autoplay is only stopped in the slot menu scene.
        if (session.IsSlotMenuScene)
        {
            EventMessenger.Broadcast(EventMessenger.EVENT_DISABLE_AUTOPLAY);
        }
    }
}
