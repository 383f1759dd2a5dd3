/*
 * Runs a handler once after a wall-clock delay, as a component on a GameObject. Each frame, Update
 * compares the time since startTime with the remaining span, calls the handler with the GameObject
 * as sender, and then destroys the component.
 */
using System;
using UnityEngine;

public class ExecuteOnTime : MonoBehaviour {

	public TimeSpan time;
	public EventHandler action;

	DateTime startTime = new DateTime ();
	bool paused = false;
	
	private ExecuteOnTime(TimeSpan time, EventHandler action)
	{
		this.time = time;
		this.action = action;
	}
	
	void Start () {
		Reset ();
	}
	
	public void Reset () {
		startTime = System.DateTime.Now;
	}
	
	public void Pause () {
		if (paused) {
			return;
		}
		// Stores the time left, so a 10 s delay paused after 4 s fires 6 s after Resume. Stop
		// removes the component without calling the handler.
		time = time - (System.DateTime.Now - startTime);
		paused = true;
	}
	
	public void Resume () {
		if (!paused) {
			return;
		}
		startTime = System.DateTime.Now;
		paused = false;
	}
	
	public void Stop () {
		NGUITools.Destroy (this);
	}
	
	// Update is called once per frame
	void Update () {
		if (paused) {
			return;
		}
		if ((System.DateTime.Now - startTime) >= time) {
			// The handler is optional; without one the component still removes itself at the
			// deadline.
			if (action != null) {
				action (this.gameObject, null);
			}
			NGUITools.Destroy(this);
		}
	}

	public static ExecuteOnTime AddDelayedActionToObject(GameObject obj, TimeSpan time, EventHandler action){
		ExecuteOnTime eot = obj.AddComponent<ExecuteOnTime> ();
		eot.time = time;
		eot.action += action;
		eot.Reset ();
		return eot;
	}
}
