/*
 * Plays the animated result of a red/black risk step and adds the revealed card to a history.
 * ShowStepResult records whether the step was lost and saves the start positions of the animated
 * card and history row. It then starts the AnimateHistory coroutine and returns how long the base
 * class should wait. On a win, the coroutine plays the card-to-history animation, restores the
 * transforms and adds the card sprite itself. On a loss, the card is added later, in ResetState.
 */
using System.Collections;
using UnityEngine;
using DalveRa;

public class CleopatraRedBlackRiskController : RedBlackRiskController
{
	[SerializeField]
	private float cardAnimationDelay = 1f;
	[SerializeField]
	private float historyAnimationDelay = 1f;

	[SerializeField]
	private Animator cardAnimated;
	[SerializeField]
	private SpriteRenderer cardAnimatedSprite;
	[SerializeField]
	private Animator hideCart;
	[SerializeField]
	private SpriteRenderer hideCartSprite;
	[SerializeField]
	private Animator moveHistory;

	private Vector3 cardStartPosition;
	private Vector3 historyStartPosition;

	/// <summary>
	/// Set in ShowStepResult on a loss, so ResetState adds the card exactly once and then clears
	/// the flag. Wins add the card in AnimateHistory instead.
	/// </summary>
	private bool IsAddHistoryForLose;

	protected override float ShowStepResult()
	{
		IsAddHistoryForLose = !GameState.CurrentGame.IsDoubleWin;
		cardStartPosition = cardAnimated.transform.localPosition;
		historyStartPosition = moveHistory.transform.localPosition;
		StartCoroutine(AnimateHistory());

		// For example, with both delays at 1 and winDelay at 2, a win waits 4 seconds. A loss
		// waits 1 plus loseDelay, because the history animation runs only on a win.
		var winTime = cardAnimationDelay + historyAnimationDelay + winDelay;
		var loseTime = cardAnimationDelay + loseDelay;
		return GameState.CurrentGame.IsDoubleWin
			? winTime
			: loseTime;
	}

	private IEnumerator AnimateHistory()
	{
		cardAnimatedSprite.sprite = StartAndGetCard();

		yield return new WaitForSeconds(cardAnimationDelay);

		if (GameState.CurrentGame.IsDoubleWin)
		{
			animator.transform.gameObject.SetActive(false);
			cardAnimated.transform.gameObject.SetActive(true);
			cardAnimated.SetTrigger("AnimateCards");
			hideCart.SetTrigger("AnimateCards");
			moveHistory.SetTrigger("AnimateCards");

			yield return new WaitForSeconds(historyAnimationDelay);

			ResetAnimation();
			animator.transform.gameObject.SetActive(true);

			if (history != null)
			{
				history.Add(cardAnimatedSprite.sprite);
			}
		}
	}

	protected override void ResetState()
	{
		if (IsAddHistoryForLose && history != null)
		{
			history.Add(cardAnimatedSprite.sprite);
			IsAddHistoryForLose = false;
		}

		animator.transform.gameObject.SetActive(true);
		base.ResetState();
	}

	private void ResetAnimation()
	{
		cardAnimated.transform.gameObject.SetActive(false);
		moveHistory.transform.gameObject.SetActive(false);
		hideCartSprite.transform.gameObject.SetActive(false);

		// Puts the card and the history row back at the positions captured in ShowStepResult, so
		// the next animation starts from the same place.
		cardAnimated.transform.localPosition = cardStartPosition;
		cardAnimated.transform.localScale = Vector3.one;
		moveHistory.transform.localPosition = historyStartPosition;

		var color = hideCartSprite.color;
		color.a = 1;
		hideCartSprite.color = color;

		moveHistory.transform.gameObject.SetActive(true);
		hideCartSprite.transform.gameObject.SetActive(true);
	}
}
