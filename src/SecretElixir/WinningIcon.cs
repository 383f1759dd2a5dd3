/*
 * One overlay cell above a reel position. It plays symbol clips through a SlotAnimationPlayer and
 * shows a line frame and a multiplier sprite. Sorting orders layer it: 21/22 while a clip shows,
 * 41/42 when framed, and -8/-6 when hidden. Hide also stops the animation and deactivates the
 * object.
 */
using System;

using UnityEngine;

using DalveRa;

namespace SecretElixir
{
	public class WinningIcon : MonoBehaviour
	{
		[SerializeField]
		SpriteRenderer		frameRenderer;
		[SerializeField]
		SlotAnimationPlayer	iconAnimationPlayer;

		[SerializeField]
		private SpriteRenderer blackBack;
		[SerializeField]
		private SpriteRenderer icon;
		[SerializeField]
		private SpriteRenderer multiplierRenderer;

	    public void PlayWinClip(int symbol)
		{
			gameObject.SetActive(true);
			// A clip that is already running is left alone, so repeated calls do not restart it.
			if (!iconAnimationPlayer.Animate)
			{
				iconAnimationPlayer.TryPlayClip(symbol + ":win:overlay");
			}

			blackBack.sortingOrder = 21;
			icon.sortingOrder = 22;
		}

		public void PlayFreeGameClip(int symbol)
		{
			gameObject.SetActive(true);
			// Free-game clips play even if one is running, and they hide the icon and backdrop
			// until Show.
			iconAnimationPlayer.TryPlayClip(symbol + ":freegame");
			icon.enabled = false;
			blackBack.enabled = false;
	    }

	    public void PlayBottleClip(int symbol)
	    {
	        gameObject.SetActive(true);
	        if (!iconAnimationPlayer.Animate)
	            iconAnimationPlayer.TryPlayClip(symbol + ":multiplier");

			blackBack.sortingOrder = 21;
			icon.sortingOrder = 22;
		}

		public void Show()
		{
			icon.enabled = true;
			blackBack.enabled = true;
		}

	    public void ShowMultiplier(Sprite multiplier)
		{
			multiplierRenderer.sprite = multiplier;
		}

		public void ShowFrame(Sprite frame)
		{
			gameObject.SetActive(true);
			frameRenderer.sprite = frame;
			blackBack.sortingOrder = 41;
			icon.sortingOrder = 42;
		}

		public void HideFrame()
		{
	        multiplierRenderer.sprite = null;
	        frameRenderer.sprite = null;
			// Min only lowers the orders, so a hidden cell keeps -8/-6 and a framed one drops back
			// to 21/22.
			blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 21);
			icon.sortingOrder = Math.Min(icon.sortingOrder, 22);
		}

		public void Hide()
		{
	        HideFrame();
	        multiplierRenderer.sprite = null;
	        blackBack.sortingOrder = -8;
			icon.sortingOrder = -6;
	        iconAnimationPlayer.Animate = false;
	        iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
	        gameObject.SetActive(false);
	    }
	}
}
