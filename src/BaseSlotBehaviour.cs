/*
 * Base class for slot components that react to game events. Awake subscribes each overridable
 * handler to its EventMessenger event, and OnDestroy removes the same set. Subclasses override
 * only the handlers they need; the rest do nothing. Subscription is tied to Awake and OnDestroy
 * rather than to enable and disable, so handlers still receive events while the object is
 * inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using DalveRa;

public abstract class BaseSlotBehaviour : BaseController
{
	/// <summary>
	/// A subclass that declares its own Awake or OnDestroy would have to call ActivateListener or
	/// DeactivateListener itself.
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
	/// Each AddListener here needs a matching RemoveListener in DeactivateListener with the same
	/// event, handler and type argument. The type argument must match the event's payload: int for
	/// selection, lines, icon and reel stop; bool for the force-stop button; WMWinInfo for a win;
	/// and List&lt;WMWinInfo&gt; for the win symbols.
	/// </summary>
	public void ActivateListener()
	{
		EventMessenger.AddListener<int>(EventMessenger.EVENT_SELECTION_CHANGED, BetMessage);
		EventMessenger.AddListener<int>(EventMessenger.EVENT_LINES_CHANGED, LinesMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_MAX_BET, MaxBetMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_SPIN, SpinMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_FORCE_STOP, ForceStopMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_DOUBLE, DoubleMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_SHOW_INFO, ShowInfoMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_AUTOPLAY, AutoplayMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_DISABLE_AUTOPLAY, DisableAutoplayMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_RESTORE_SLOT_STATE, RestoreSlotState);
		EventMessenger.AddListener(EventMessenger.EVENT_BONUS, BonusMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_BONUS_SPIN, BonusSpinMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_SPIN_COMPLETE, SpinCompleteMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_DOUBLE_NEXT_STEP, DoubleNextStepMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_SPIN_START, SpinStartMessage);
		EventMessenger.AddListener<WMWinInfo>(EventMessenger.EVENT_WIN, WinMessage);
		EventMessenger.AddListener<List<WMWinInfo>>(EventMessenger.EVENT_WIN_SYMBOLS, WinSymbolsMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_RETURN_FREE_SPIN, ReturnFreeSpinValueBeforeDisconnect);
		EventMessenger.AddListener(EventMessenger.EVENT_CLOSE_FREE_SPIN, CloseFreeSpinMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_PLAY_WIN_ANIMATION, PlayWinAnimationMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_DOUBLE_WIN, DoubleWinMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_DOUBLE_LOSE, DoubleLoseMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_SHOW_WIN_LINES_COMPLETED, ShowWinLinesCompletedMessage);
		EventMessenger.AddListener(EventMessenger.EVENT_NEXT_INFO, NextInfoMessage);
		EventMessenger.AddListener<int>(EventMessenger.EVENT_SET_ICON, SetIconMessage);
		EventMessenger.AddListener<bool>(EventMessenger.EVENT_SET_FORCE_STOP_BUTTON, SetForceStopButton);
		EventMessenger.AddListener<int>(EventMessenger.EVENT_STOP_REEL, StopReelMessage);
	}

	/// <summary>
	/// Mirrors ActivateListener entry for entry; adding an event means editing both lists.
	/// </summary>
	public void DeactivateListener()
	{
		EventMessenger.RemoveListener<int>(EventMessenger.EVENT_SELECTION_CHANGED, BetMessage);
		EventMessenger.RemoveListener<int>(EventMessenger.EVENT_LINES_CHANGED, LinesMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_MAX_BET, MaxBetMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_SPIN, SpinMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_FORCE_STOP, ForceStopMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_DOUBLE, DoubleMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_SHOW_INFO, ShowInfoMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_AUTOPLAY, AutoplayMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_DISABLE_AUTOPLAY, DisableAutoplayMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_RESTORE_SLOT_STATE, RestoreSlotState);
		EventMessenger.RemoveListener(EventMessenger.EVENT_BONUS, BonusMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_BONUS_SPIN, BonusSpinMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_SPIN_COMPLETE, SpinCompleteMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_DOUBLE_NEXT_STEP, DoubleNextStepMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_SPIN_START, SpinStartMessage);
		EventMessenger.RemoveListener<WMWinInfo>(EventMessenger.EVENT_WIN, WinMessage);
		EventMessenger.RemoveListener<List<WMWinInfo>>(EventMessenger.EVENT_WIN_SYMBOLS, WinSymbolsMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_RETURN_FREE_SPIN, ReturnFreeSpinValueBeforeDisconnect);
		EventMessenger.RemoveListener(EventMessenger.EVENT_CLOSE_FREE_SPIN, CloseFreeSpinMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_PLAY_WIN_ANIMATION, PlayWinAnimationMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_DOUBLE_WIN, DoubleWinMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_DOUBLE_LOSE, DoubleLoseMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_SHOW_WIN_LINES_COMPLETED, ShowWinLinesCompletedMessage);
		EventMessenger.RemoveListener(EventMessenger.EVENT_NEXT_INFO, NextInfoMessage);
		EventMessenger.RemoveListener<int>(EventMessenger.EVENT_SET_ICON, SetIconMessage);
		EventMessenger.RemoveListener<bool>(EventMessenger.EVENT_SET_FORCE_STOP_BUTTON, SetForceStopButton);
		EventMessenger.RemoveListener<int>(EventMessenger.EVENT_STOP_REEL, StopReelMessage);
	}

	/// <summary>
	/// Handler for EVENT_RESTORE_SLOT_STATE.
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

	/// <summary>
	/// Receives the int from EVENT_SELECTION_CHANGED.
	/// </summary>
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

	/// <summary>
	/// Handler for EVENT_RETURN_FREE_SPIN.
	/// </summary>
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

	/// <summary>
	/// Handler for EVENT_SHOW_WIN_LINES_COMPLETED.
	/// </summary>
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

	/// <summary>
	/// Receives the int from EVENT_STOP_REEL.
	/// </summary>
	public virtual void StopReelMessage(int key)
	{
	}
}
