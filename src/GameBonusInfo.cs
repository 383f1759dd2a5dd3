/*
 * Shows bonus multipliers as digit sprites and counts them down into the info bar win. Each small
 * part holds a count set by ActivatePart; each PartOfCount call removes one and adds the total bet
 * to the win, returning true once the count is zero. The big part starts at 100, and SetWinScore
 * must follow ActivateBigPart so that the total is split into 100 equal steps paid out by
 * BigPartOfCount. NumberOperation splits a number into digits, which are right-aligned in each
 * part's row of renderers.
 */
using UnityEngine;
using DalveRa;

public class GameBonusInfo : MonoBehaviour
{
	public SpriteRenderer[] BonusCoeffSpritesObjects;

	public SpriteRenderer BonusCoeffSpritesBigObject;

	public Sprite[] digitsSprites;

	public Sprite[] digitsSpritesBig;

	public GameobjectChildMas[] coeffDigitsMas;

	public GameobjectChildMas coeffDigitsBigMas;

	public SpriteRenderer bonusInfoPanel;

	/// <summary>
	/// Remaining count per small part, indexed like BonusCoeffSpritesObjects.
	/// </summary>
	private int[] coefArray;

	private int coefBig;

	/// <summary>
	/// Win paid per big-part step, equal to totalWinScore divided by coefBig.
	/// </summary>
	private double scoreCoef;

	private double totalWinScore;

	private void Start()
	{
		coefArray = new int[BonusCoeffSpritesObjects.Length];
		bonusInfoPanel.enabled = true;
	}

	private void OnEnable()
	{
		// Runs on every enable, so counts and totals from a previous bonus never carry over.
		coefArray = new int[BonusCoeffSpritesObjects.Length];
		totalWinScore = 0.0;
		scoreCoef = 0.0;
	}

	public void ActivatePart(int partIndex, int coef)
	{
		BonusCoeffSpritesObjects[partIndex].enabled = true;
		coefArray[partIndex] = coef;
		int[] numberDigits = NumberOperation.getNumberDigits(coef);
		// Digits fill the rightmost slots: with 3 renderers and coef 12, the digits 1 and 2 go to
		// slots 1 and 2, and slot 0 is left untouched. coef must have no more digits than the part
		// has renderers.
		for (int i = 0; i < numberDigits.Length; i++)
		{
			coeffDigitsMas[partIndex].childSpriteRenderers[coeffDigitsMas[partIndex].childSpriteRenderers.Length - numberDigits.Length + i].enabled = true;
			coeffDigitsMas[partIndex].childSpriteRenderers[coeffDigitsMas[partIndex].childSpriteRenderers.Length - numberDigits.Length + i].sprite = digitsSprites[numberDigits[i]];
		}
	}

	public void ActivateBigPart()
	{
		// Fixed at 100; SetWinScore divides by this value.
		coefBig = 100;
		BonusCoeffSpritesBigObject.enabled = true;
		int[] numberDigits = NumberOperation.getNumberDigits(coefBig);
		for (int i = 0; i < numberDigits.Length; i++)
		{
			coeffDigitsBigMas.childSpriteRenderers[coeffDigitsBigMas.childSpriteRenderers.Length - numberDigits.Length + i].enabled = true;
			coeffDigitsBigMas.childSpriteRenderers[coeffDigitsBigMas.childSpriteRenderers.Length - numberDigits.Length + i].sprite = digitsSpritesBig[numberDigits[i]];
		}
	}

	public void SetDeffultState()
	{
		for (int i = 0; i < BonusCoeffSpritesObjects.Length; i++)
		{
			if (BonusCoeffSpritesObjects[i].enabled)
			{
				BonusCoeffSpritesObjects[i].enabled = false;
			}
			// Every digit renderer is turned off, including any left on by a longer earlier
			// number.
			for (int j = 0; j < coeffDigitsMas[i].childSpriteRenderers.Length; j++)
			{
				coeffDigitsMas[i].childSpriteRenderers[j].enabled = false;
			}
		}
	}

	public void SetDeffultStateBig()
	{
		if (BonusCoeffSpritesBigObject.enabled)
		{
			BonusCoeffSpritesBigObject.enabled = false;
		}
		for (int i = 0; i < coeffDigitsBigMas.childSpriteRenderers.Length; i++)
		{
			coeffDigitsBigMas.childSpriteRenderers[i].enabled = false;
		}
	}

	public bool PartOfCount(int partIndex)
	{
		bool result = false;
		int coef = coefArray[partIndex];
		if (coef > 0)
		{
			// All digits are cleared first because the new count may be shorter; for example,
			// going from 10 to 9 must hide the slot that held the 1.
			for (int i = 0; i < coeffDigitsMas[partIndex].childSpriteRenderers.Length; i++)
			{
				coeffDigitsMas[partIndex].childSpriteRenderers[i].enabled = false;
			}
			SoundManager.Instance.Play("bonus:addcredit");
			coef--;
			// Example: coef 3 pays the total bet on each of three calls, and the fourth call
			// returns true with nothing added. At zero the row shows a single 0.
			CommonHelper.SlotMenuInfoBar.Win += GameState.CurrentGame.TotalBet;
			coefArray[partIndex] = coef;
			int[] numberDigits = NumberOperation.getNumberDigits(coefArray[partIndex]);
			for (int j = 0; j < numberDigits.Length; j++)
			{
				coeffDigitsMas[partIndex].childSpriteRenderers[coeffDigitsMas[partIndex].childSpriteRenderers.Length - numberDigits.Length + j].enabled = true;
				coeffDigitsMas[partIndex].childSpriteRenderers[coeffDigitsMas[partIndex].childSpriteRenderers.Length - numberDigits.Length + j].sprite = digitsSprites[numberDigits[j]];
			}
		}
		else
		{
			result = true;
		}
		return result;
	}

	public bool BigPartOfCount()
	{
		bool result = false;
		int coef = coefBig;
		if (coef > 0)
		{
			for (int i = 0; i < coeffDigitsBigMas.childSpriteRenderers.Length; i++)
			{
				coeffDigitsBigMas.childSpriteRenderers[i].enabled = false;
			}
			SoundManager.Instance.Play("bonus:addcredit");
			coef--;
			CommonHelper.SlotMenuInfoBar.Win += scoreCoef;
			// Whatever remains in totalWinScore is the share not yet paid.
			totalWinScore -= scoreCoef;
			coefBig = coef;
			int[] numberDigits = NumberOperation.getNumberDigits(coefBig);
			for (int j = 0; j < numberDigits.Length; j++)
			{
				coeffDigitsBigMas.childSpriteRenderers[coeffDigitsBigMas.childSpriteRenderers.Length - numberDigits.Length + j].enabled = true;
				coeffDigitsBigMas.childSpriteRenderers[coeffDigitsBigMas.childSpriteRenderers.Length - numberDigits.Length + j].sprite = digitsSpritesBig[numberDigits[j]];
			}
		}
		else
		{
			result = true;
			// Once the count is zero, each call adds whatever remains of totalWinScore, covering
			// any floating-point leftover from the equal steps, and returns true.
			CommonHelper.SlotMenuInfoBar.Win += totalWinScore;
		}
		return result;
	}

	public void SetWinScore(double totalScore)
	{
		totalWinScore = totalScore;
		// Example: after ActivateBigPart sets coefBig to 100, a totalScore of 250 gives 2.5 per
		// step. coefBig must be set before this call.
		scoreCoef = totalWinScore / coefBig;
	}
}
[System.Serializable]
public class GameobjectChildMas
{
	/// <summary>
	/// Digit slots of one part; lower indices hold higher digits, and numbers fill the slots from
	/// the end.
	/// </summary>
	public SpriteRenderer[] childSpriteRenderers;
}
public static class NumberOperation
{
	/// <summary>
	/// Fills the array from the last index: 105 gives 5, then 0, then a leading 1 that is stored
	/// once number/10 reaches 0, so the result is [1,0,5]. Meant for non-negative input.
	/// </summary>
	public static int[] getNumberDigits(int number)
	{
		int numberDigitsCount = getNumberDigitsCount(number);
		int[] digits = new int[numberDigitsCount];
		for (int i = numberDigitsCount - 1; i >= 0; i--)
		{
			if (number / 10 != 0)
			{
				digits[i] = number % 10;
				number /= 10;
			}
			else
			{
				digits[i] = number;
			}
		}
		return digits;
	}

	public static int getNumberDigitsCount(int number)
	{
		int count = 1;
		// Counts by repeated division by 10, so 0 counts as one digit and 105 gives 3.
		while (number / 10 != 0)
		{
			number /= 10;
			count++;
		}
		return count;
	}
}
