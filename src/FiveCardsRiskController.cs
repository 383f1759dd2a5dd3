/*
 * Drives a five-card risk round. The dealer card in slot 0 opens after a short delay, the player
 * taps one of four face-down cards, and a server request is sent. When the result arrives,
 * ShowStepResult plays the win, forward or lose sound and animation and reveals the chosen card.
 * It reveals all the cards 0.7 seconds later and tells the base class to wait 2.7 seconds.
 * canOpenCard blocks further taps after a request until the dealer card opens again for the next
 * step.
 */
using System;
using System.Linq;
using UnityEngine;
using DalveRa;

public class FiveCardsRiskController : RiskController {
    public CharacterAnimator animator;

    public AbstractCardController[] Cards;

    public RiskPickersController pickerController;

    private bool canOpenCard;

    public override void InitScene()
    {
        base.InitScene();
        if (animator != null)
            animator.ResetState();
        Invoke(nameof(OpenDealerCard), 0.5f);
    }

    private void OpenDealerCard()
    {
        SoundManager.Instance.Play("risk:open");
        Cards[0].card = CardDescriptor.FromIndex(GameState.CurrentGame.DealerDoubleCard);
        Cards[0].openCard = true;
        canOpenCard = true;
    }

    private void ShowPlayerChoice()
    {
        // The selected index addresses both the Cards array and DoubleCards, so tapped card n (1
        // to 4) shows DoubleCards[n].
        var ind = GameState.CurrentGame.DoubleSelectedCardIndex;
        Cards[ind].card = CardDescriptor.FromIndex(GameState.CurrentGame.DoubleCards[ind]);
        Cards[ind].openCard = true;
    }

    private void ShowFullStepResult()
    {
        try
        {
            // Starts at 1 because slot 0 is the dealer card, which OpenDealerCard has already
            // opened.
            for (var i = 1; i < GameState.CurrentGame.DoubleCards.Length; i++)
            {
                var index = GameState.CurrentGame.DoubleCards[i];
                Cards[i].card = CardDescriptor.FromIndex(index);
                Cards[i].openCard = true;
            }
        }
        catch
        {
            // Any exception from the loop lands here. The handler builds a message naming the
            // first null it finds: the current game, then its card list, then the Cards array,
            // then the index of the first null card view (-1 if there is none). It adds the game
            // name and device identifier and throws a NullReferenceException.
            var currentGame = GameState.CurrentGame;

            var cardsString = "empty";
            var problemField = "unknown";
            if (currentGame == null)
            {
                problemField = nameof(GameState.CurrentGame);
            }
            else if (currentGame.DoubleCards == null)
            {
                problemField = nameof(currentGame.DoubleCards);
            }
            else
            {
                cardsString = string.Join(",", currentGame.DoubleCards.Select(x => x.ToString()).ToArray());
                if (Cards == null)
                {
                    problemField = nameof(Cards);
                }
                else
                {
                    problemField = Cards.ToList().IndexOf(null) + " card";
                }
            }

            var where = currentGame == null ? "null" : currentGame.Game ?? "empty";
            var message = string.Format("{0} is null with {1} cards in {2} slot by [{3}]",
                    problemField,
                    cardsString,
                    where,
                    SessionData.Instance.DeviceIdentifier);
            throw new NullReferenceException(message);
        }
    }

    private void SetAnimatorState()
    {
        if (GameState.CurrentGame.IsDoubleWin)
        {
            // A forward result on a win plays the open sound rather than the win sound.
            if (GameState.CurrentGame.IsDoubleForward)
            {
                SoundManager.Instance.Play("risk:open");
                if (animator != null)
                    animator.RiskWinForward();
            }
            else
            {
                SoundManager.Instance.Play("risk:win");
                if (animator != null)
                    animator.RiskWinAnimate();
            }
        }
        else
        {
            SoundManager.Instance.Play("risk:open");
            if (animator != null)
                animator.RiskLoseAnimate();
        }
    }

    protected override float ShowStepResult()
    {
        SetAnimatorState();
        ShowPlayerChoice();
        Invoke(nameof(ShowFullStepResult), .7f);

        return 2.7f;
    }

    protected override void PrepareNextStep()
    {
        OpenDealerCard();
    }

    private void makeRequest(int cardnum) {
        // A mismatch is only logged; the request is still sent.
        if (slotController.doubleType != RiskType.FIVE_CARDS)
        {
            LogUtil.E(this, "risk settings on SlotController do not match the assigned component!!", gameObject);
        }
        // Cleared before sending, so further taps are ignored until OpenDealerCard runs again.
        canOpenCard = false;
        SendRequest(callback => ServerHelper.DoubleFiveCardsGameRequest(cardnum, callback));
    }

    public void FirstCardTapped()
    {
        if (canOpenCard)
        {
            pickerController.Activate1();
            makeRequest(1);
        }
    }

    public void SecondCardTapped()
    {
        if (canOpenCard)
        {
            pickerController.Activate2();
            makeRequest(2);
        }
    }

    public void ThirdCardTapped()
    {
        if (canOpenCard)
        {
            pickerController.Activate3();
            makeRequest(3);
        }
    }

    public void FouthCardTapped()
    {
        if (canOpenCard)
        {
            pickerController.Activate4();
            makeRequest(4);
        }
    }

    protected override void ResetState()
    {
        pickerController.ResetState();
        foreach (var card in Cards)
            card.openCard = false;
    }
}
