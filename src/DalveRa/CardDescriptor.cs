namespace DalveRa
{
    /// <summary>
    /// A playing card of the double game, from its server index: index = value + 13 * suit, with
    /// values 2 (two) to 14 (ace) and suits 0 to 3, so 2..14 are hearts, 15..27 clubs, 28..40
    /// diamonds and 41..53 spades; 54 is the joker (see OfflineDouble).
    /// </summary>
    public class CardDescriptor
    {
        public enum CardSuit
        {
            Hearts = 0,
            Clubs = 1,
            Diamonds = 2,
            Spades = 3
        }

        /// <summary>
        /// Face value; the numbers are the card values (Two = 2 ... Ace = 14), the joker ranks above
        /// the ace.
        /// </summary>
        public enum CardValue
        {
            Two = 2,
            Three = 3,
            Four = 4,
            Five = 5,
            Six = 6,
            Seven = 7,
            Eight = 8,
            Nine = 9,
            Ten = 10,
            Jack = 11,
            Queen = 12,
            King = 13,
            Ace = 14,
            Joker = 15
        }

        private const int JokerIndex = 54;
        private const int LowestValue = 2;
        private const int ValuesPerSuit = 13;

        private CardDescriptor(int index)
        {
            if (index == JokerIndex)
            {
                IsJoker = true;
                Value = CardValue.Joker;
            }
            else
            {
                Suit = (CardSuit)((index - LowestValue) / ValuesPerSuit);
                Value = (CardValue)((index - LowestValue) % ValuesPerSuit + LowestValue);
            }
        }

        public static CardDescriptor FromIndex(int index)
        {
            return new CardDescriptor(index);
        }

        public bool IsJoker { get; private set; }

        public CardSuit Suit { get; private set; }

        public CardValue Value { get; private set; }

        /// <summary>
        /// The card's value as a number, suit left out: equal for cards of one rank.
        /// </summary>
        public int IntValue
        {
            get { return (int)Value; }
        }
    }
}
