/*
 * Relays risk-game outcomes to listeners as plain events. Each public method raises its matching
 * event, but only while this object is active in the hierarchy, so calls made while it is hidden
 * are dropped rather than queued. Every event starts with an empty delegate, so it can be raised
 * with no subscriber and no null check.
 */
using System;
using UnityEngine;

namespace DalveRa
{
	public class MainGameAnimator : MonoBehaviour
	{
		public event Action EventRiskWin = delegate {};
		public event Action EventRiskLoose = delegate {};
		public event Action EventResetState = delegate {};
		public event Action EventRiskWinForward = delegate {};

		/// <summary>
		/// Looked up in a parent on Awake and only logged here.
		/// </summary>
		private GameMessageHandler GameMessageHandler;

		private void Awake()
		{
			GameMessageHandler = GetComponentInParent<GameMessageHandler>();
			LogUtil.D("[MainGameAnimator] GameMessageHandler => " + GameMessageHandler);
		}

		public void RiskWinAnimate()
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}
			EventRiskWin();
		}

		public void RiskLoseAnimate()
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}
			EventRiskLoose();
		}

		public void ResetState()
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}
			EventResetState();
		}

		public void RiskWinForward()
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}
			EventRiskWinForward();
		}
	}
}
