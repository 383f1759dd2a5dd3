/*
 * Plays risk sounds: a start sound when the object is re-enabled after its first Start, the wait
 * sound on each next step and the win sound on a double win. PlayThrowSound stops the wait sound.
 */
using System.Collections;

using UnityEngine;
using DalveRa;

public class RiskSoundControler : BaseSlotBehaviour
{
	private bool started;

	private void Start()
	{
		this.started = true;
	}

	/// <summary>
	/// The started flag skips the start sound on the first enable, since Unity runs OnEnable before
	/// Start.
	/// </summary>
	private void OnEnable()
	{
		if (this.started)
		{
			SoundManager.Instance.Play("risk:start");
		}
	}

	IEnumerator PlayWaitSoundOnEnable()
	{
		yield return new WaitForEndOfFrame();
		SoundManager.Instance.Play("risk:wait");
	}

	public override void DoubleNextStepMessage()
	{
		SoundManager.Instance.Play("risk:wait");
	}

	public void PlayThrowSound()
	{
		SoundManager.Instance.Stop("risk:wait");
	}

	public override void DoubleWinMessage()
	{
		SoundManager.Instance.Play("risk:win");
	}
}
