using UnityEngine;

public class OnSlotLoaded : MonoBehaviour {

    // Use this for initialization
    void Awake()
    {
        // Keeps the device screen from sleeping while the slot is loaded.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        var SlotMenuGameContainer = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");
        if (SlotMenuGameContainer != null)
        {
            var _tr = this.gameObject.transform;
            // When the container exists, the slot is reparented into it and its local transform
            // reset. Otherwise it stays where it is.
            _tr.parent = SlotMenuGameContainer.transform;
            _tr.localPosition = Vector3.zero;
            _tr.localRotation = Quaternion.identity;
            _tr.localScale = new Vector3(101, 101, 100);
        }
    }
}
