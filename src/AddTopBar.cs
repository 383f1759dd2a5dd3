/*
 * Loads a top-bar prefab chosen by session mode, adds it as a child of this object and anchors it
 * to the parent's top edge with a height that depends on the mode.
 */
using UnityEngine;

public class AddTopBar : MonoBehaviour
{
    public float demoTopBarHeight;
    public float realTopBarHeight;
    
    private void Awake()
    {
        LogUtil.D(this, "Get top container...");
        // Offline mode counts as demo even when the session is in real mode.
        var isDemoMode = !SessionData.Instance.IsRealMode || SessionData.Instance.IsOfflineMode;
        var topContainerPrefab = isDemoMode ? Resources.Load("Prefabs/Common/TopContainerDemo") as GameObject : Resources.Load("Prefabs/Common/TopContainer") as GameObject;

        LogUtil.D(this, "Get top container...ok");

        var barHeight = (isDemoMode) ? demoTopBarHeight : realTopBarHeight;

        var topContainerGameObject = NGUITools.AddChild(gameObject, topContainerPrefab);
        
        var widget = topContainerGameObject.GetComponent<UIWidget>();
        widget.SetAnchor(gameObject);
        widget.bottomAnchor.Set (1f, -barHeight);
        widget.topAnchor.Set (1f, 0f);
        widget.UpdateAnchors ();
    }
}
