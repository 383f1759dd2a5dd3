// Stand-in for NGUI (not NGUI's code): UILocalize, which shows Localization.Get(key) on its UILabel.
using UnityEngine;

/// <summary>
/// From Start on, and whenever it is enabled again or the language or the texts change, the
/// UILabel on the same GameObject shows Localization.Get(key). An empty key takes the label's
/// text as the key.
/// </summary>
public class UILocalize : MonoBehaviour
{
    public string key;

    private bool mStarted;

    protected void OnEnable()
    {
        Localization.onLocalize -= OnLocalize;
        Localization.onLocalize += OnLocalize;
        if (mStarted)
        {
            OnLocalize();
        }
    }

    protected void OnDisable()
    {
        Localization.onLocalize -= OnLocalize;
    }

    protected void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    private void OnLocalize()
    {
        if (this == null)
        {
            // destroyed without being disabled
            Localization.onLocalize -= OnLocalize;
            return;
        }
        if (!mStarted || !enabled)
        {
            return;
        }
        UILabel label = GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(key))
        {
            key = label.text;
        }
        if (!string.IsNullOrEmpty(key))
        {
            label.text = Localization.Get(key);
        }
    }
}
