/*
 * Bundles one reel slot's object, sprite renderer and animation player so that an icon is applied
 * to both together.
 */
using UnityEngine;

[System.Serializable]
class ReelSlotInfo
{
	public GameObject GameObject
	{
		get;
		private set;
	}

	public Transform Transform
	{
		get;
		private set;
	}

	public int iconIndex
	{
		get;
		private set;
	}

	SpriteRenderer spriteRenderer;
	SlotAnimationPlayer animationPlayer;

	public ReelSlotInfo(GameObject gameObject, SpriteRenderer renderer, SlotAnimationPlayer player)
	{
		GameObject = gameObject;
		Transform = gameObject.transform;

		spriteRenderer = renderer;
		animationPlayer = player;
	}


	/// <summary>
	/// Stores the index and shows icons[index] both on the renderer and as the animation's
	/// placeholder, so index must lie within icons.
	/// </summary>
	public void SetIcon(Sprite[] icons, int index)
	{
		iconIndex = index;
		spriteRenderer.sprite = icons[index];
		animationPlayer.DefaultPlaceHolder = icons[index];
	}
}
