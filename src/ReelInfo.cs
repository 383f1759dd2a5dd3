/*
 * Holds the spin state for one reel: its object, slot size, target position, step counters and
 * slots.
 */
using UnityEngine;
using System.Collections.Generic;

class ReelInfo
{
	public GameObject reel;
	public Vector2 slotSize;
	public float targetPosition;
	public int endStep;

	public List<ReelSlotInfo> slot = new List<ReelSlotInfo>();

	public bool spinning = true;
	public int currentStep = 1;
}
