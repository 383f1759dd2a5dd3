/*
 * Looks up SlotAnimation components on active children by clip name and searches the hierarchy
 * again on every call. GetAnimation returns the first match or null, and GetAnimations lists all
 * clip names.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SlotAnimationLibrary : MonoBehaviour
{
    #region public methods

    public SlotAnimation GetAnimation(string clipName)
    {
        SlotAnimation[] animations = gameObject.GetComponentsInChildren<SlotAnimation>();
        return animations.Where(a => a.ClipName == clipName).FirstOrDefault();
    }

    public IEnumerable<string> GetAnimations()
    {
        SlotAnimation[] animations = gameObject.GetComponentsInChildren<SlotAnimation>();
        return animations.Select(a => a.ClipName).ToList();
    }

    #endregion //public methods
}
