using System.Collections.Generic;
using UnityEngine;
using DalveRa;

/// <summary>
/// Base for components that react to slot events. Each event goes to a virtual method with an empty
/// body, so a subclass overrides only the ones it needs.
/// </summary>
public abstract class BaseSlotBehaviour : BaseController
{
	/// <summary>
	/// Listening starts in Awake and ends in OnDestroy, not in OnEnable and OnDisable, so a
	/// disabled component still receives events.
	/// </summary>
	private void Awake()
	{
		ActivateListener();
	}

	private void OnDestroy()
	{
		DeactivateListener();
	}

	/// <summary>
	/// The generic argument of each binding is the payload type of that event, and the handler
	/// signature has to match it.
	/// </summary>
	public void ActivateListener()
	{
		EventMessenger.AddListener<int>(EventMessenger.EVENT_7, BetMessage);
		EventMessenger.AddListener<int>(EventMessenger.EVENT_8, LinesMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_9, MaxBetMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_10, SpinMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_11, ForceStopMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_12, DoubleMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_13, ShowInfoMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_14, AutoplayMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_15, DisableAutoplayMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_16, RestoreSlotState);
		EventMessenger.AddListener(EventMessenger.EVENT_17, BonusMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_18, BonusSpinMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_19, SpinCompleteMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_20, DoubleNextStepMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_21, SpinStartMessage);
		EventMessenger.AddListener<WMWinInfo>(EventMessenger.EVENT_22, WinMessage);
		EventMessenger.AddListener<List<WMWinInfo>>(EventMessenger.EVENT_23, WinSymbolsMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_24, ReturnFreeSpinValueBeforeDisconnect);
		EventMessenger.AddListener(EventMessenger.EVENT_25, CloseFreeSpinMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_26, PlayWinAnimationMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_27, DoubleWinMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_28, DoubleLoseMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_29, ShowWinLinesCompletedMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_30, NextInfoMessage);
		EventMessenger.AddListener<int>(EventMessenger.EVENT_31, SetIconMessage);
		EventMessenger.AddListener<bool>(EventMessenger.EVENT_32, SetForceStopButton);
		EventMessenger.AddListener<int>(EventMessenger.EVENT_33, StopReelMessage);
	}

	/// <summary>
	/// Has to mirror ActivateListener entry for entry, with the same ids, payload types and
	/// methods; a mismatched entry leaves that handler registered after destruction.
	/// </summary>
	public void DeactivateListener()
	{
		EventMessenger.RemoveListener<int>(EventMessenger.EVENT_7, BetMessage);
		EventMessenger.RemoveListener<int>(EventMessenger.EVENT_8, LinesMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_9, MaxBetMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_10, SpinMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_11, ForceStopMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_12, DoubleMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_13, ShowInfoMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_14, AutoplayMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_15, DisableAutoplayMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_16, RestoreSlotState);
		EventMessenger.RemoveListener(EventMessenger.EVENT_17, BonusMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_18, BonusSpinMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_19, SpinCompleteMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_20, DoubleNextStepMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_21, SpinStartMessage);
		EventMessenger.RemoveListener<WMWinInfo>(EventMessenger.EVENT_22, WinMessage);
		EventMessenger.RemoveListener<List<WMWinInfo>>(EventMessenger.EVENT_23, WinSymbolsMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_24, ReturnFreeSpinValueBeforeDisconnect);
		EventMessenger.RemoveListener(EventMessenger.EVENT_25, CloseFreeSpinMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_26, PlayWinAnimationMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_27, DoubleWinMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_28, DoubleLoseMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_29, ShowWinLinesCompletedMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_30, NextInfoMessage);
		EventMessenger.RemoveListener<int>(EventMessenger.EVENT_31, SetIconMessage);
		EventMessenger.RemoveListener<bool>(EventMessenger.EVENT_32, SetForceStopButton);
		EventMessenger.RemoveListener<int>(EventMessenger.EVENT_33, StopReelMessage);
	}

	/// <summary>
	/// Every handler below does nothing by default.
	/// </summary>
	public virtual void RestoreSlotState()
	{
	}

	public virtual void SpinMessage()
	{
	}

	public virtual void ForceStopMessage()
	{
	}

	public virtual void BonusMessage()
	{
	}

	public virtual void BonusSpinMessage()
	{
	}

	public virtual void BetMessage(int i)
	{
	}

	public virtual void ShowInfoMessage()
	{
	}

	public virtual void MaxBetMessage()
	{
	}

	public virtual void LinesMessage(int i)
	{
	}

	public virtual void DoubleMessage()
	{
	}

	public virtual void AutoplayMessage()
	{
	}

	public virtual void DisableAutoplayMessage()
	{
	}

	public virtual void SpinCompleteMessage()
	{
	}

	public virtual void DoubleNextStepMessage()
	{
	}

	public virtual void SpinStartMessage()
	{
	}

	public virtual void WinMessage(WMWinInfo info)
	{
	}

	public virtual void WinSymbolsMessage(List<WMWinInfo> infoList)
	{
	}

	public virtual void ReturnFreeSpinValueBeforeDisconnect()
	{
	}

	public virtual void CloseFreeSpinMessage()
	{
	}

	public virtual void PlayWinAnimationMessage()
	{
	}

	public virtual void DoubleWinMessage()
	{
	}

	public virtual void DoubleLoseMessage()
	{
	}

	public virtual void ShowWinLinesCompletedMessage()
	{
	}

	public virtual void NextInfoMessage()
	{
	}

	public virtual void SetIconMessage(int index)
	{
	}

	public virtual void SetForceStopButton(bool state)
	{
	}

	public virtual void StopReelMessage(int key)
	{
	}
}
