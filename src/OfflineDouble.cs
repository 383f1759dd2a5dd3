using DalveRa;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Server.Response;
using Server.Response.Game;

/// <summary>
/// Five-card double round played locally. State is kept in static fields: NewDealerCard sets
/// dealerCard and dealerCardValue, and FiveCardsDouble, DealCards, WithRandomSuit and OtherCard
/// read them.
/// </summary>
public static class OfflineDouble
{
    private static string Template =
        "{\"data\":{\"cards\":[8,19,26,39,30],\"win\":1,\"balance\":\"0\",\"level\":{\"exp\":0,\"progress\":0,\"points\":\"0\",\"current_level\":{\"level\":0,\"sysname\":\"start\",\"name\":\"Начальный\",\"max_exp\":10,\"min_exp\":0,\"min_bet\":1,\"max_bet\":500,\"bonus\":0},\"next_level\":{\"level\":1,\"sysname\":\"bronze\",\"name\":\"Бронза\"}},\"bonus\":{\"bonuses_count\":0,\"sum\":0,\"currency\":\"RUB\",\"sysname\":\"stub\",\"title\":\"Бонус\",\"progress\":0}},\"ttl\":0,\"state\":200}";

    private static Random rnd = new Random();
    /// <summary>
    /// dealerCard is a suited card id, while dealerCardValue is the bare value 2..14.
    /// </summary>
    public static int dealerCard; //current double (new) card
    public static int dealerCardValue; //current selected double card

    // Значения карт на сервере
    private static int jokerCard = 54;
    /// <summary>
    /// Card ids are value + 13 × suit index (0..3), so values 2..14 map to 2..53 without overlap,
    /// and jokerCard 54 lies outside that range.
    /// </summary>
    private static int aceCard = 14;

    // Двойка без масти, 1 - 2...
    private static int twoCard = 2;

    /// <summary>
    /// dealerCardValue must already hold 2..14 from NewDealerCard, because a lower value makes
    /// rnd.Next(2, dealerCardValue) in PlayerCardValue throw. The outcome is judged against this
    /// dealerCardValue; then NewDealerCard runs again and replaces dealerCardValue and dealerCard,
    /// so DealCards builds the hand around the new card.
    /// </summary>
    public static FiveCardsDoubleResponse FiveCardsDouble(int playerSlot)
    {
        //Шанс определения исхода игры
        int playerValue = PlayerCardValue(50, 40, dealerCardValue);

        var response = JsonConvert.DeserializeObject<JsonDataResponse<FiveCardsDoubleResponse>>(Template, ServerHelper.jsonSettings);

        //Если выбрана выигрышная для игрока, задать значение Win
        response.Data.Win = dealerCardValue > playerValue ? (byte) 0 : (byte) 1;

        //При выигрыше новая будет выигрышная, при проигрыше - проигрышная
        int nextDealerCard = NewDealerCard();

        //Полчаить сгенерированные карты
        response.Data.Cards = DealCards(response.Data.IsWin, nextDealerCard, playerValue, playerSlot);

        return response.Data;
    }

    //Рандом выпадения выигрыша
    public static bool RandomWin()
    {
        // Next(1, 101) yields 1..100, so values above 50 give a 50% chance.
        return rnd.Next(1, 101) > 50;
    }

    //Формирование карт для вывода
    public static List<int> DealCards(bool win, int newCard, int playerCard, int playerSlot)
    {
        //Выбор игроком
        playerCard = WithRandomSuit(playerCard, true);

        //Выбранная карта
        int dealerValue = dealerCardValue;

        //Карты которые формируются в соотвествии со способом выхода карт
        var otherCards = new int[5];

        //Сгенерированная карта живет "одним щелчком выше логически", это гарантировать карту выигрышную для игрока, при необходимости проигрыша, генерируется карта ниже её и т.д.
        int aboveDealer = dealerValue != aceCard ? dealerValue + 1 : dealerValue;

        // otherCards gets three cards, which fill positions 1..4 together with the player's card.
        // On a win they are one from 2..dealerValue, one above it (ace stays 14) and one of any
        // value.
        if (win)
        {
            otherCards[0] = OtherCard(otherCards, playerCard, 2, dealerValue);
            otherCards[1] = OtherCard(otherCards, playerCard, aboveDealer, 14);
            otherCards[2] = OtherCard(otherCards, playerCard, 2, 14);
        }
        else
        {
            if (dealerValue <= 5) //От 2 до 6
            {
                otherCards[0] = OtherCard(otherCards, playerCard, 2, dealerValue - 1);
                otherCards[1] = OtherCard(otherCards, playerCard, 2, 14);
                otherCards[2] = OtherCard(otherCards, playerCard, aboveDealer, 14);
            }
            else if (dealerValue > 5 && dealerValue <= 8) //От 6 до 9
            {
                otherCards[0] = OtherCard(otherCards, playerCard, 2, dealerValue);
                otherCards[1] = OtherCard(otherCards, playerCard, aboveDealer, 14);
                otherCards[2] = OtherCard(otherCards, playerCard, aboveDealer, 14);
            }
            else if (dealerValue >= 9) //От 9 до Туз
            {
                otherCards[0] = OtherCard(otherCards, playerCard, 2, dealerValue - 1);
                otherCards[1] = OtherCard(otherCards, playerCard, 2, dealerValue);
                // No value ranks above an ace, so the joker id fills this slot.
                otherCards[2] = dealerValue == aceCard ? jokerCard : OtherCard(otherCards, playerCard, aboveDealer);
            }
        }

        var cards = new List<int>();
        // The dealer card always comes first.
        cards.Add(newCard);

        var next = 0;
        // Slot playerSlot, expected 1..4, takes the player's card and the other slots take
        // otherCards in order. With playerSlot outside 1..4, a fourth slot gets otherCards[3],
        // which is still 0.
        for (int i = 1; i < 5; i++)
        {
            if (i == playerSlot)
            {
                cards.Add(playerCard);
            }
            else
            {
                cards.Add(otherCards[next]);
                next++;
            }
        }

        return cards;
    }


    /// <summary>
    /// Возвращает значение и масть выбранной карты
    /// </summary>
    /// <param name="value"></param>
    /// <param name="notDealerCard">Для случаев, когда нам не нужна эта карта при переборе</param>
    /// <returns></returns>
    public static int WithRandomSuit(int value, bool notDealerCard = false)
    {
        // jokerCard has no suit and is returned unchanged.
        if (value != jokerCard) //From 2 to A hearts, clubs, diamonds, spades
        {
            int suit = rnd.Next(0, 4);
            int card = 0;
            if (suit == 0)
            {
                card = value;
            }
            else
            {
                // Example: value = 10, suit = 2 gives 36.
                card = value + suit * 13;
            }

            // With notDealerCard, the suit is re-rolled until the id differs from dealerCard.
            if (notDealerCard && card == dealerCard)
            {
                card = WithRandomSuit(value, notDealerCard);
            }

            return card;
        }

        return jokerCard;
    }


    /// <summary>
    /// Чем выше это значение, тем выше вероятность выигрыша. 
    /// (5% - 2, 65% - от 3 до 8, 30% - от 9 до туза)
    /// </summary>
    /// <returns></returns>
    public static int NewDealerCard()
    {
        // roll is 1..100: 1..5 gives 2, 6..70 gives 3..8 (Next excludes its upper bound), 71..100
        // gives 9..ace.
        var roll = rnd.Next(1, 101);

        if (roll <= 5)
        {
            dealerCardValue = 2;
        }
        else if (roll > 5 && roll <= 70)
        {
            dealerCardValue = rnd.Next(3, 9);
        }
        else
        {
            dealerCardValue = rnd.Next(9, aceCard + 1);
        }

        dealerCard = WithRandomSuit(dealerCardValue);
        return dealerCard;
    }


    /// <summary>
    /// Какой вариант 5 карты нужно сгенерировать - выигрыш или поражение
    /// </summary>
    /// <param name="losePercent">Процент проигрыша</param>
    /// <param name="winPercent">Процент выигрыша</param>
    /// <returns></returns>
    public static int PlayerCardValue(int losePercent, int winPercent, int dealerValue)
    {
        // The first losePercent rolls give a value below dealerValue (a loss in FiveCardsDouble)
        // and the next winPercent rolls give one above it. The rest return dealerValue, which
        // FiveCardsDouble counts as a win. Example: dealerValue 7, roll 30 gives 2..6.
        var roll = rnd.Next(1, 101);

        if (roll <= losePercent)
        {
            //Проигрыш, условно пройденный случай
            if (dealerValue == twoCard)
            {
                //если выбрана двойка, то все ок, игрок выиграет
                return dealerValue;
            }
            else
            {
                //Генерируем число ниже текущей карты
                return rnd.Next(2, dealerValue);
            }
        }
        else if (roll > losePercent && roll <= losePercent + winPercent)
        {
            //Выигрыш, если выбран туз, то пик внутри выбранного, если нет - то текущий выбранный уже туза будет, достаем гарантированно значение пика
            if (dealerValue == aceCard)
            {
                return jokerCard;
            }
            else
            {
                //Генерируем число внутри выгишного значения
                return rnd.Next(dealerValue + 1, aceCard + 1);
            }
        }
        else
        {
            //Идем туда, куда курсор закатится после выбора. Но на всякий слуйчай возвращаем искомое значение
            return dealerValue;
        }
    }


    /// <summary>
    /// Проверка генерации уникальных значений X - contains, если уже есть - перегенерируем, проверяем X - s* (success) (победные) карты
    /// </summary>
    /// <returns></returns>
    public static int OtherCard(int[] otherCards, int playerCard, int minValue = 2, int maxValue = 14)
    {
        // Both bounds are inclusive, hence maxValue + 1.
        var value = rnd.Next(minValue, maxValue + 1);
        var card = WithRandomSuit(value);

        // Re-roll until the card is not already in otherCards, not playerCard and not dealerCard.
        // Unfilled slots hold 0 and never match, since ids start at 2.
        while (otherCards.Contains(card) || card == playerCard || card == dealerCard)
        {
            value = rnd.Next(minValue, maxValue + 1);
            card = WithRandomSuit(value);
        }

        return card;
    }
}
