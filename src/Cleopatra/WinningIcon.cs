/*
 * Shows one highlighted reel symbol: it turns itself on to play a win or free-game clip, draws a
 * frame over the symbol, and toggles the scatter glow, a wild multiplier badge, a bonus wild and
 * clickable text overlays. The sorting orders of the black backing and the icon sit at one of
 * three levels: 2/4 after Hide, 5/6 for a win and 11/12 under a frame.
 */
using UnityEngine;

namespace Cleopatra
{
	public class WinningIcon : MonoBehaviour
	{
		[SerializeField]
		private SpriteRenderer frameRenderer;

		[SerializeField]
		private SlotAnimationPlayer iconAnimationPlayer;

		[SerializeField]
		private SpriteRenderer blackBack;

		[SerializeField]
		private SpriteRenderer icon;

		[SerializeField]
		private GameObject scatterShining;

		[SerializeField]
		private Animator wildCoef;

		[SerializeField]
		private SpriteRenderer wildCoefSprite;

		[SerializeField]
		private Sprite[] wildCoefSpriteArray;

		[SerializeField]
		private GameObject bonusWild;

		[SerializeField]
		private BoxCollider elementCollider;

		[SerializeField]
		private ReelsDecor reelsDecor;

		[SerializeField]
		private GameObject freeSpinText;

		[SerializeField]
		private GameObject wildText;

		/// <summary>
		/// Has no caller in this code; it only passes the click on to reelsDecor.AnimationManager.
		/// </summary>
		private void OnClick()
		{
			reelsDecor.AnimationManager();
		}

		public void PlayWinClip(int symbol)
		{
			gameObject.SetActive(true);
			// A clip already playing is left running, so repeated win calls don't restart it; the
			// clip key is the symbol number plus a fixed suffix.
			if (!iconAnimationPlayer.Animate)
			{
				iconAnimationPlayer.TryPlayClip(symbol + ":win:overlay");
			}
			// Lifts the backing and icon to 5/6, above the 2/4 that Hide sets.
			blackBack.sortingOrder = 5;
			icon.sortingOrder = 6;
		}

		public void Show()
		{
			icon.enabled = true;
			blackBack.enabled = true;
		}

		public void ShowScatterShining()
		{
			gameObject.SetActive(true);
			HideFrame();
			scatterShining.SetActive(true);
		}

		public void ShowCountFreeGameButton()
		{
			elementCollider.enabled = true;
			freeSpinText.SetActive(true);
		}

		public void ShowWildButton()
		{
			elementCollider.enabled = true;
			wildText.SetActive(true);
		}

		public void HideButton()
		{
			elementCollider.enabled = false;
			freeSpinText.SetActive(false);
			wildText.SetActive(false);
		}

		public void HideScatterShining()
		{
			gameObject.SetActive(false);
			HideFrame();
			scatterShining.SetActive(false);
		}

		public void PlayFreeGameClip(int symbol)
		{
			gameObject.SetActive(true);
			// Unlike PlayWinClip, this plays even while a clip is already running, then hides the
			// static icon and backing so only the clip shows.
			iconAnimationPlayer.TryPlayClip(symbol + ":freegame");
			icon.enabled = false;
			blackBack.enabled = false;
		}

		public void ShowFrame(Sprite frame)
		{
			gameObject.SetActive(true);
			frameRenderer.sprite = frame;
			// 11/12 puts the backing and icon above the win level; HideFrame brings them back
			// down.
			blackBack.sortingOrder = 11;
			icon.sortingOrder = 12;
		}

		public void HideFrame()
		{
			frameRenderer.sprite = null;
			// Min only lowers the orders: 11/12 from ShowFrame drops to 5/6, while 2/4 from Hide
			// stays as it is.
			blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 5);
			icon.sortingOrder = Mathf.Min(icon.sortingOrder, 6);
		}

		public void Hide()
		{
			HideFrame();
			HideWildCoef();
			HideBonusWild();
			blackBack.sortingOrder = 2;
			icon.sortingOrder = 4;
			iconAnimationPlayer.Animate = false;
			// Clearing the sprite removes the last clip frame before the object is turned off.
			iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
			gameObject.SetActive(false);
		}

		public void ShowWildCoef(int coef)
		{
			wildCoef.SetTrigger("Scale");
			// coef indexes wildCoefSpriteArray, so it must lie between 0 and the array length
			// minus one.
			wildCoefSprite.sprite = wildCoefSpriteArray[coef];
		}

		private void HideWildCoef()
		{
			wildCoefSprite.sprite = null;
			wildCoefSprite.transform.localScale = new Vector3(1f, 1f, 1f);
			wildCoef.SetTrigger("End");
		}

		public void ShowBonusWild()
		{
			bonusWild.SetActive(true);
		}

		private void HideBonusWild()
		{
			bonusWild.SetActive(false);
		}
	}
}
