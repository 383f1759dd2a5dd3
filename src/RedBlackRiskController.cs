/*
 * Runs a red/black double-up round on top of the shared RiskController flow. A colour choice is
 * accepted once per step: it sends the server request and marks the picker. The base class's
 * response handler broadcasts win or lose, locks the slot with RiskWait and starts a coroutine.
 * That coroutine calls ShowStepResult, which plays the card animation, records the card in history
 * and schedules the result message, then waits the returned delay. On a loss it returns to the
 * main game; on a win it resets, raises the step counter and broadcasts the next step.
 */
using System.Collections;

using UnityEngine;
using DalveRa;

public class RedBlackRiskController : RiskController
{
	[SerializeField]
	protected float winDelay = 1.0f;
	[SerializeField]
	protected float loseDelay = 2.0f;
	[SerializeField]
	private float resultDelay = 1.2f;

	[SerializeField]
	protected RedBlackAnimatorBase animator;
	[SerializeField]
	protected SpriteRenderer resultMessage;
	[SerializeField]
	private Sprite winMessage;
	[SerializeField]
	private Sprite loseMessage;

	protected bool red;
	protected bool choiceIsMade;

	[SerializeField]
	protected RedBlackHistoryBase history;
	[SerializeField]
	private RedBlackPicker picker;

	#region Unity API & Event handlers
	private void Awake()
	{
		ActivateListener();
		if (this.history != null) // Если присутсвует история
		{
			var height = this.history.GetHeight();
			for (int i = 0; i < height; i++)
			{
				// Seeds history with as many random, unanimated icons as its height reports, so
				// the row starts full.
				this.history.AddImmediately(this.animator.GetRandomIcon());
			}
		}
	}
	#endregion Unity API & Event handlers

	#region Custom functionality
	public virtual void RedChoice()
	{
		if (!choiceIsMade)
		{
			red = true;
			SendRequest(ServerHelper.DoubleRedBlackGameRequest);
			if (picker != null)
			{
				picker.ActivateRed();
			}
		}
		// choiceIsMade stays true until ResetState, so repeated clicks while a request is pending
		// are ignored.
		choiceIsMade = true;
	}

	public virtual void BlackChoice()
	{
		if (!choiceIsMade)
		{
			red = false;
			SendRequest(ServerHelper.DoubleRedBlackGameRequest);
			if (picker != null)
			{
				picker.ActivateBlack();
			}
		}
		choiceIsMade = true;
	}

	protected override float ShowStepResult()
	{
		if (resultMessage != null)
		{
			Invoke("SetResultMessage", resultDelay);
		}
		if (history != null)
		{
			history.Add(StartAndGetCard()); // Здесь принимаем вызов спрайта в историю
		}
		// The returned seconds are how long AnimationSeries waits before ending or advancing the
		// round.
		return GameState.CurrentGame.IsDoubleWin ? winDelay : loseDelay;
	}

	protected Sprite StartAndGetCard()
	{
		// The card shown follows the outcome: the XOR is true, giving black, when red was picked
		// and lost or black was picked and won; e.g. red and a win give true XOR true = false, so
		// red is thrown.
		if (red ^ GameState.CurrentGame.IsDoubleWin) // Здесь происходит анимация карточек
		{
			return animator.BlackThrow();
		}
		else
		{
			return animator.RedThrow();
		}
	}

	void SetResultMessage()
	{
		resultMessage.sprite = GameState.CurrentGame.IsDoubleWin ? winMessage : loseMessage;
	}

	protected override void ResetState()
	{
		this.choiceIsMade = false;
		// Cancels a pending result message so it cannot appear after the reset.
		CancelInvoke("SetResultMessage");
		if (this.resultMessage != null)
		{
			this.resultMessage.sprite = null;
		}
		if (this.picker != null)
		{
			this.picker.ResetState();
		}
	}
	#endregion Custom functionality
}

/// <summary>
/// Base for risk games: resets the step to 1 on enable, sends requests and drives the win/lose
/// sequence, while subclasses supply ShowStepResult and ResetState.
/// </summary>
public abstract class RiskController : BaseSlotBehaviour
{
	public RiskStepController stepController;
	public GameObject mainGameContainer;
	public GameObject doubleGameContainer;

	/// <summary>
	/// Set in InitScene and only logged.
	/// </summary>
	private double lastScore = 0;
	private SlotController _sc = null;

	/// <summary>
	/// Looked up lazily by tag and cached; while no tagged object exists it stays null and the
	/// search repeats on the next access.
	/// </summary>
	protected SlotController slotController
	{
		get
		{
			if (_sc == null)
			{
				GameObject container = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");
				if (container != null)
					_sc = container.GetComponent<SlotController>();
			}
			return _sc;
		}
	}

	protected virtual void PrepareNextStep() { }

	public virtual void InitScene()
	{
		ResetState();
		lastScore = GameState.CurrentGame.TotalWinScore;
	}

	private void OnEnable()
	{
		if (slotController != null)
		{
			slotController.RiskStep = 1;
			if (stepController != null)
				stepController.step = slotController.RiskStep;
			EventMessenger.Broadcast(EventMessenger.EVENT_DOUBLE_NEXT_STEP);
		}
	}

	private IEnumerator AnimationSeries()
	{
		if (GameState.CurrentGame.IsError)
		{
			GameState.CurrentGame.Clear();
			ReturnToMainGame();
			yield break;
		}

		// The delay comes from the subclass, e.g. 1 second on a win and 2 on a loss with the
		// red/black defaults.
		yield return new WaitForSeconds(this.ShowStepResult());
		if (!GameState.CurrentGame.IsDoubleWin)
		{
			GameState.CurrentGame.Clear();
			ReturnToMainGame();
		}
		else
		{
			yield return new WaitForSeconds(.15f);
			this.ResetState();
			this.PrepareNextStep();
			// stepController is given the new step before EVENT_DOUBLE_NEXT_STEP is broadcast.
			slotController.RiskStep++;
			if (stepController != null)
				stepController.step = slotController.RiskStep;
			EventMessenger.Broadcast(EventMessenger.EVENT_DOUBLE_NEXT_STEP);

			// The RiskWait(true) set in the response handler is released here only on a win; a
			// loss ends the risk game instead.
			yield return new WaitForSeconds(.5f);
			slotController.RiskWait(false);
		}
	}

	void UpdateInfoBar()
	{
		GameObject go = GameObject.FindGameObjectWithTag("InfoBarSlotMenu");
		go.GetComponent<SlotMenuInfoBar>().Win = GameState.CurrentGame.TotalWinScore;
	}

	protected void SendRequest(RequestDelegate request)
	{
		request(() =>
		{
			// A response that arrives after this object was hidden is ignored, so no coroutine is
			// started on an inactive object.
			if (!gameObject.activeInHierarchy)
			{
				LogUtil.W(this, "SO-520 case");
				return;
			}
			if (GameState.CurrentGame.IsDoubleWin)
			{
				EventMessenger.Broadcast(EventMessenger.EVENT_DOUBLE_WIN);
			}
			else
			{
				EventMessenger.Broadcast(EventMessenger.EVENT_DOUBLE_LOSE);
			}
			UpdateInfoBar();
			slotController.RiskWait(true);
			LogUtil.D("[RiskController] lastScore => " + lastScore);
			StartCoroutine(AnimationSeries());
		});
	}

	void ReturnToMainGame()
	{
		ResetState();
		slotController.RiskGameEnded();
	}

	/// <summary>
	/// Signature of the server request helpers, which take the callback to run on response.
	/// </summary>
	protected delegate void RequestDelegate(System.Action responseHandler);
	protected abstract float ShowStepResult();
	protected abstract void ResetState();
}
