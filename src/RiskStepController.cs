/*
 * Shows the current risk step every frame in a label and a sprite number, and ends the risk game
 * once the step passes the maximum.
 */
using UnityEngine;
using DalveRa;

public class RiskStepController : BaseSlotBehaviour
{
	public static int MAX_DOUBLES_COUNT = 5;

	public UILabel label;
	public SpriteNumber value;
	public int step;
	public int MaxDoublesCount = MAX_DOUBLES_COUNT;
	
	protected virtual void Update()
	{
		if (label != null)
			label.text = step.ToString();
		if (value != null)
			value.Value = step;
	}

	public override void DoubleNextStepMessage()
	{
		// With the default maximum of 5, the game ends when the step reaches 6, after five
		// doubles.
		if (step == MaxDoublesCount+1)
		{
			CommonHelper.SlotController.RiskGameEnded();
		}
	}
}
