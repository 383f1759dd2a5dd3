using UnityEngine;

/// <summary>
/// Each getter searches the scene by tag on every call and returns null when no tagged object
/// exists.
/// </summary>
public static class CommonHelper
{
    public static SlotController SlotController
    {
        get
        {
            var sc = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");

            if (sc != null)
            {
                return sc.GetComponent<SlotController>();
            }

            return null;
        }
    }
    public static SlotMenuInfoBar SlotMenuInfoBar
    {
        get
        {
            var sc = GameObject.FindGameObjectWithTag("InfoBarSlotMenu");

            if (sc != null)
            {
                return sc.GetComponent<SlotMenuInfoBar>();
            }

            return null;
        }
    }
}
