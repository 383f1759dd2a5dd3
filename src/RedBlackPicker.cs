/*
 * Shows which colour was chosen by enabling the red or black picker renderer and its optional
 * label. ResetState hides both and runs on Awake. Activating one colour does not hide the other,
 * so ResetState must run between choices.
 */
using UnityEngine;

public class RedBlackPicker : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer redPicker;
	[SerializeField]
	private UILabel redSelectedLabel;
	[SerializeField]
	private SpriteRenderer blackPicker;
	[SerializeField]
	private UILabel blackSelectedLabel;

	public virtual void Awake()
	{
		ResetState();
	}

	public virtual void ResetState()
	{
		redPicker.enabled = false;
		// Labels may be unassigned, hence the null checks, while the picker renderers are
		// required.
		if (redSelectedLabel != null) { redSelectedLabel.enabled = false; }
		blackPicker.enabled = false;
		if (blackSelectedLabel != null) { blackSelectedLabel.enabled = false; }
	}

	public virtual void ActivateRed()
	{
		redPicker.enabled = true;
		if (redSelectedLabel != null) { redSelectedLabel.enabled = true; }
	}

	public virtual void ActivateBlack()
	{
		blackPicker.enabled = true;
		if (blackSelectedLabel != null) { blackSelectedLabel.enabled = true; }
	}
}
