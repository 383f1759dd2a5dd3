/*
 * Keeps a row of four history icons drawn by sprite renderers. AddImmediately fills the next empty
 * slot without animation and is used to seed the row. Add slides the whole row by deltaPosition
 * over one second, then snaps it back and shifts the sprites. The oldest sprite is dropped, the
 * pending one is appended and every renderer is refreshed, so the row appears to scroll by one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DalveRa
{
	public class RedBlackHistory : RedBlackHistoryBase
	{
		[SerializeField]
		private List<SpriteRenderer> history = new List<SpriteRenderer>();
		[SerializeField]
		private Vector3 deltaPosition;

		private Queue<Sprite> pendingSprite = new Queue<Sprite>();
		private const int MaxHistoryLength = 4;

		private List<Sprite> sprites = new List<Sprite>();
		/// <summary>
		/// Local position captured in Awake; the tween targets it plus deltaPosition, and the
		/// handler restores it.
		/// </summary>
		private Vector3 defaulPosition;
		private TweenPosition tweenPosition;

		public override int GetHeight()
		{
			return RedBlackHistory.MaxHistoryLength;
		}

		#region Unity API & Event handlers
		private void Awake()
		{
			ActivateListener();
			defaulPosition = this.transform.localPosition;
		}
		#endregion Unity API & Event handlers

		#region Custom functionality
		public override void AddImmediately(Sprite sprite)
		{
			// Indexes the renderer list by the number of sprites already stored, so each call
			// needs one more renderer than the last; calls past the renderer count throw.
			this.history[sprites.Count].sprite = sprite;
			sprites.Add(sprite);
		}

		public override void Add(Sprite sprite)
		{
			this.pendingSprite.Enqueue(sprite);
			this.tweenPosition = TweenPosition.Begin(this.gameObject, 1, this.defaulPosition + this.deltaPosition);
			// The one-second delay matches the tween duration, so the sprites shift after the
			// slide has finished. A second Add inside that second queues its sprite behind the first.
			this.Invoke("TweenFishihedHandler", 1f);
		}

		void TweenFishihedHandler()
		{
			this.tweenPosition.enabled = false;
			this.transform.localPosition = this.defaulPosition;
			// Removing first and then appending keeps the list length constant, at four after
			// seeding.
			this.sprites.RemoveAt(0);
			sprites.Add(this.pendingSprite.Dequeue());
			for (int i = 0; i < sprites.Count; i++)
			{
				this.history[i].sprite = sprites[i];
			}
		}
		#endregion Custom functionality
	}
}

/// <summary>
/// GetHeight tells the controller how many icons to seed with AddImmediately, and Add records each
/// throw result.
/// </summary>
public abstract class RedBlackHistoryBase : BaseSlotBehaviour
{
	public abstract int GetHeight();
	public abstract void AddImmediately(Sprite sprite);
	public abstract void Add(Sprite sprite);
}
