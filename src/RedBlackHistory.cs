/*
 * Five-slot history with a separate current card. Add shows the result in the current slot and, on
 * a double win, moves it into history after one second. Enabling the object with a non-default
 * current card also moves that card in, so a losing result left on screen is shifted next time.
 */
using System.Collections.Generic;
using UnityEngine;
using DalveRa;

public class RedBlackHistory : RedBlackHistoryBase
{
	[SerializeField]
	private Sprite defaultBack;
	[SerializeField]
	private SpriteRenderer current;
	[SerializeField]
	private SpriteRenderer[] historySlots;

	private const int height = 5;

	private List<Sprite> history = new List<Sprite>();

	private void OnEnable()
	{
		if (current.sprite != defaultBack && history.Count > 0)
		{
			Shift();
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
		current.sprite = sprite;
		if (GameState.CurrentGame.IsDoubleWin)
		{
			Invoke("Shift", 1f);
		}
	}

	void Shift()
	{
		history.Add(current.sprite);
		current.sprite = defaultBack;
		// Appending and then removing index 0 keeps five entries after seeding, so the slots show
		// the newest five with the newest last.
		history.RemoveAt(0);
		for (int i = 0; i < height; i++)
		{
			historySlots[i].sprite = history[i];
		}
	}
}
