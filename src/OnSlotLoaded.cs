/*
 * On awake, stops the screen from sleeping and, if an object tagged SlotMenuGameContainer exists,
 * moves this object under it with zero offset, no rotation and a fixed scale.
 */
using UnityEngine;

public class OnSlotLoaded : MonoBehaviour {

    // Use this for initialization
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        var container = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");
        if (container != null)
        {
            var slot = this.gameObject.transform;
            slot.parent = container.transform;
            slot.localPosition = Vector3.zero;
            slot.localRotation = Quaternion.identity;
            slot.localScale = new Vector3(101, 101, 100);
        }
    }
}
