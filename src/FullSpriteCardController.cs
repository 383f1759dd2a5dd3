/*
 * Shows a playing card as a sprite: the back while the card is closed, the joker sprite for
 * jokers, and otherwise a sprite picked from a per-suit array. Setting card or openCard repaints
 * through UpdateCard. Setting openCard to true disables the attached UIButton, even when no card
 * is set.
 */
using UnityEngine;

public class FullSpriteCardController : AbstractCardController
{
    [UnityEngine.SerializeField]
    private Suit[] Suits;

    [UnityEngine.SerializeField]
    private Sprite Joker;

    [UnityEngine.SerializeField]
    private UnityEngine.Sprite Back;

    [UnityEngine.SerializeField]
    private UnityEngine.SpriteRenderer CardRenderer;

    protected DalveRa.CardDescriptor _card;

    private const int CardValueOffset = -2;

    public override DalveRa.CardDescriptor card
    {
        get { return _card; }
        set
        {
            _card = value;
            UpdateCard();
        }
    }

    private UIButton button;

    public bool _openCard;

    public override bool openCard
    {
        get { return _openCard; }
        set
        {
            // Without a card, the flag stays closed, so UpdateCard has nothing to show.
            if (card == null)
                _openCard = false;
            else
                _openCard = value;

            button.isEnabled = !value;

            UpdateCard();
        }
    }

    private void UpdateCard()
    {
        if (card == null)
        {
            return;
        }

        if (_openCard)
        {
            if (card.IsJoker)
                CardRenderer.sprite = Joker;
            else
            {
                // With the offset of -2, a card whose Value casts to 2 maps to element 0 of its
                // suit's array, and one that casts to 14 maps to element 12.
                var cardIndex = (int) card.Value + CardValueOffset;
                var suit = (int) card.Suit;
                Debug.LogWarning($"card: {cardIndex}   suit: {suit}");
                CardRenderer.sprite = Suits[suit].cards[cardIndex];
            }
        }
        else
        {
            CardRenderer.sprite = Back;
        }
    }

    void Start()
    {
        _openCard = false;
        button = gameObject.GetComponent<UIButton>();
        ResetState();
    }

    public override void ResetState()
    {
        CardRenderer.sprite = Back;
    }

    [System.Serializable]
    public class Suit
    {
        public Sprite[] cards;
    }
}
