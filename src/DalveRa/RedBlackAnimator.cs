/*
 * Shows red or black risk outcomes through a Unity Animator. Each throw picks a random entry from
 * the red or black result list, plays that entry's animator state and returns its history icon.
 * GetRandomIcon picks red or black with even odds and returns an icon without animating, for
 * seeding a history row. ResetState and the next-step message both play the configured reset
 * state.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace DalveRa
{
	public class RedBlackAnimator : RedBlackAnimatorBase
	{
		[SerializeField]
		protected RiskResult[] redResults;
		[SerializeField]
		protected RiskResult[] blackResults;
		[SerializeField]
		protected string resetStateName;

		private Animator animator;

		#region Custom functionality
		[System.Serializable]
		protected class RiskResult
		{
			public string AnimatorStateName;
			public Sprite IconForHistory;
		}

		private Sprite ThrowDice(RiskResult[] possibleResults, bool playAnimation = true)
		{
			RiskResult riskResult;
			// The int overload of Range excludes the upper bound, so every entry can be picked; an
			// empty array would throw.
			int resultIndex = Random.Range(0, possibleResults.Length);
			riskResult = possibleResults[resultIndex];

			if (playAnimation)
			{
				animator.Play(riskResult.AnimatorStateName);
			}

			return riskResult.IconForHistory;
		}

		public override Sprite GetRandomIcon()
		{
			if (Random.value > .5f)
			{
				return ThrowDice(redResults, false);
			}
			else
			{
				return ThrowDice(blackResults, false);
			}
		}

		public override Sprite BlackThrow()
		{
			return ThrowDice(blackResults);
		}

		public override Sprite RedThrow()
		{
			return ThrowDice(redResults);
		}

		public override void ResetState()
		{
			animator.Play(resetStateName);
		}
		#endregion Custom functionality

		#region Unity API & Event handlers
		private void Awake()
		{
			ActivateListener();
			animator = GetComponent<Animator>();
		}

		public override void DoubleNextStepMessage()
		{
			animator.Play(resetStateName);
		}
		#endregion Unity API & Event handlers
	}

	/// <summary>
	/// Base type that RedBlackRiskController talks to; GetRandomIcon returns null unless a subclass
	/// overrides it.
	/// </summary>
	public abstract class RedBlackAnimatorBase : BaseSlotBehaviour
	{
		public virtual Sprite GetRandomIcon() { return null; }
		public abstract Sprite BlackThrow();
		public abstract Sprite RedThrow();
		public abstract void ResetState();
	}
}
