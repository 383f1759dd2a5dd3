/*
 * Lets a delayed action be attached as obj.AddDelayedActionToObject, forwarding to ExecuteOnTime.
 */
using System;
using UnityEngine;

public static class GOExtentions {

	public static ExecuteOnTime AddDelayedActionToObject(this GameObject obj, TimeSpan time, EventHandler action) {
		return ExecuteOnTime.AddDelayedActionToObject (obj, time, action);
	}
}
