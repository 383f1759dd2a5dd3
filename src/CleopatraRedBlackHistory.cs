/*
 * Keeps a rolling history of card sprites across a row of slot renderers. AddImmediately fills the
 * next empty slot while the history builds up. Add then shifts the list and repaints every slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class CleopatraRedBlackHistory : RedBlackHistoryBase
{
	private const int height = 5;
	[SerializeField]
	private Sprite defaultBack;
	[SerializeField]
	private SpriteRenderer current;
	[SerializeField]
	private SpriteRenderer[] historySlots;

	private List<Sprite> history = new List<Sprite>();

	private void Start()
	{
		if (current.sprite != defaultBack && history.Count > 0)
		{
			Redraw();
		}
	}

	public override int GetHeight()
	{
		return height;
	}

	public override void AddImmediately(Sprite sprite)
	{
		historySlots[history.Count].sprite = sprite;
		history.Add(sprite);
	}

	public override void Add(Sprite sprite)
	{
		history.Add(sprite);
		// Appending and then dropping the oldest entry keeps the length fixed. Redraw reads the
		// first five entries, so the list must already hold at least five.
		history.RemoveAt(0);

		Redraw();
	}

	private void Redraw()
	{
		for (var i = 0; i < height; i++)
		{
			historySlots[i].sprite = history[i];
		}
	}
}
