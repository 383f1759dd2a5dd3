/*
 * Drives a SpriteAnimator on the same object from lists of sprite sequences, picking one sequence
 * at random from the chosen list. In Awake it subscribes to a parent MainGameAnimator's events to
 * play the risk win, risk lose and reset lists. It also subscribes to the sprite animator's
 * completion event to keep an idle loop going. After each finished animation it plays an idle
 * sequence, or an idle action once a countdown that drops every frame has reached zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DalveRa
{
	[System.Serializable]
	public class AnimationSequence
	{
		/// <summary>
		/// When true, this flag is passed to SpriteAnimator.Play together with the sprites.
		/// </summary>
		public bool PingPong = false;
		public List<Sprite> Sprites = new List<Sprite>();
	}

	public class MainGameAnimatorPart : MonoBehaviour
	{
		public float MinIdleActionTime = 6f;
		public float MaxIdleActionTime = 8f;
		public List<AnimationSequence> Idle = new List<AnimationSequence>();
		public List<AnimationSequence> IdleAction = new List<AnimationSequence>();
		public List<AnimationSequence> RiskWin = new List<AnimationSequence>();
		public List<AnimationSequence> RiskLoose = new List<AnimationSequence>();
		public List<AnimationSequence> ResetState = new List<AnimationSequence>();

		private MainGameAnimator MainGameAnimator;
		private SpriteAnimator SpriteAnimator;
		/// <summary>
		/// Seconds until the next idle action may play; it starts at zero, so the first completed
		/// animation triggers an idle action.
		/// </summary>
		private float IdleActionCoundown;

		private void Awake()
		{
			MainGameAnimator = gameObject.GetComponentInParent<MainGameAnimator>();
			MainGameAnimator.EventResetState += PlayResetState;
			MainGameAnimator.EventRiskLoose += PlayRiskLose;
			MainGameAnimator.EventRiskWin += PlayRiskWin;
			MainGameAnimator.EventRiskWinForward += PlayRiskWinForward;
			SpriteAnimator = GetComponent<SpriteAnimator>();
			SpriteAnimator.EventAnimationComplete += OnAnimationComplete;
		}

		/// <summary>
		/// Removes the handlers added in Awake so the parent animator and the sprite animator stop
		/// calling into this destroyed part.
		/// </summary>
		void OnDestroy()
		{
			MainGameAnimator.EventResetState -= PlayResetState;
			MainGameAnimator.EventRiskLoose -= PlayRiskLose;
			MainGameAnimator.EventRiskWin -= PlayRiskWin;
			MainGameAnimator.EventRiskWinForward -= PlayRiskWinForward;
			SpriteAnimator.EventAnimationComplete -= OnAnimationComplete;
		}

		private void Start()
		{
			PlayIdle();
		}

		private void Update()
		{
			IdleActionCoundown -= Time.deltaTime;
		}

		private void OnAnimationComplete()
		{
			if (IdleActionCoundown <= 0f)
			{
				PlayIdleAction();
				// The new countdown adds the length of the clip just started, so the random wait
				// counts from the end of that clip; e.g. Range gives 7 and the clip lasts 1.5
				// seconds, so the next idle action comes after 8.5 seconds.
				IdleActionCoundown = UnityEngine.Random.Range(MinIdleActionTime, MaxIdleActionTime) + SpriteAnimator.AnimationLength;
			}
			else
			{
				PlayIdle();
			}
		}

		private void SelectAnimationAndPlay(List<AnimationSequence> listOfSeq)
		{
			// Random.Range with int arguments excludes the upper bound, so any index from 0 to
			// Count-1 can be picked; callers check Count first because an empty list would throw
			// here.
			var seq = listOfSeq[UnityEngine.Random.Range(0, listOfSeq.Count)];
			SpriteAnimator.Play(seq.Sprites, seq.PingPong);
		}

		void PlayIdle()
		{
			if (Idle.Count > 0)
			{
				SelectAnimationAndPlay(Idle);
			}
		}

		void PlayIdleAction()
		{
			if (IdleAction.Count > 0)
			{
				SelectAnimationAndPlay(IdleAction);
			}
			else
			{
				PlayIdle();
			}
		}
		
		void PlayRiskWin()
		{
			if (RiskWin.Count > 0)
			{
				SelectAnimationAndPlay(RiskWin);
			}
		}
		
		void PlayRiskLose()
		{
			if (RiskLoose.Count > 0)
			{
				SelectAnimationAndPlay(RiskLoose);
			}
		}
		
		void PlayResetState()
		{
			if (ResetState.Count > 0)
			{
				SelectAnimationAndPlay(ResetState);
			}
		}

		/// <summary>
		/// The forward case plays from the same RiskWin list as a normal win.
		/// </summary>
		void PlayRiskWinForward()
		{
			if (RiskWin.Count > 0)
			{
				SelectAnimationAndPlay(RiskWin);
			}
		}
	}
}
