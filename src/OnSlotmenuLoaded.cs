/*
 * On start, activates its listener and broadcasts the restore-slot-state event.
 */
using UnityEngine;

public class OnSlotmenuLoaded : BaseSlotBehaviour 
{
	// Use this for initialization
	void Start () {
        ActivateListener();
        EventMessenger.Broadcast(EventMessenger.EVENT_RESTORE_SLOT_STATE);
	}
}
