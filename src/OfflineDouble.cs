using DalveRa;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Server.Response;
using Server.Response.Game;

/// <summary>
/// Five-card double round played locally. State is kept in static fields: GDC sets cdc and csdc,
/// and FCD, PDC, PCS and GCWCD read them.
/// </summary>
public static class OfflineDouble
{
    private static string Template =
        "{\"data\":{\"cards\":[8,19,26,39,30],\"win\":1,\"balance\":\"0\",\"level\":{\"exp\":0,\"progress\":0,\"points\":\"0\",\"current_level\":{\"level\":0,\"sysname\":\"start\",\"name\":\"Начальный\",\"max_exp\":10,\"min_exp\":0,\"min_bet\":1,\"max_bet\":500,\"bonus\":0},\"next_level\":{\"level\":1,\"sysname\":\"bronze\",\"name\":\"Бронза\"}},\"bonus\":{\"bonuses_count\":0,\"sum\":0,\"currency\":\"RUB\",\"sysname\":\"stub\",\"title\":\"Бонус\",\"progress\":0}},\"ttl\":0,\"state\":200}";

    private static Random rnd = new Random();
    /// <summary>
    /// cdc is a suited card id, while csdc is the bare value 2..14.
    /// </summary>
    public static int cdc; //current double (new) card
    public static int csdc; //current selected double card

    // Значения карт на сервере
    private static int jCard = 54;
    /// <summary>
    /// Card ids are value + 13 × suit index (0..3), so values 2..14 map to 2..53 without overlap,
    /// and jCard 54 lies outside that range.
    /// </summary>
    private static int aCard = 14;

    // Двойка без масти, 1 - 2...
    private static int tCard = 2;

    /// <summary>
    /// csdc must already hold 2..14 from GDC, because a lower value makes rnd.Next(2, csdc) in GOC
    /// throw. The outcome is judged against this csdc; then GDC runs again and replaces csdc and
    /// cdc, so PDC builds the hand around the new card.
    /// </summary>
    public static FiveCardsDoubleResponse FCD(int sssci)
    {
        //Шанс определения исхода игры
        int gc = GOC(50, 40, csdc);

        var jr = JsonConvert.DeserializeObject<JsonDataResponse<FiveCardsDoubleResponse>>(Template, ServerHelper.jsonSettings);

        //Если выбрана выигрышная для игрока, задать значение Win
        jr.Data.Win = csdc > gc ? (byte) 0 : (byte) 1;

        //При выигрыше новая будет выигрышная, при проигрыше - проигрышная
        int nc = GDC();

        //Полчаить сгенерированные карты
        jr.Data.Cards = PDC(jr.Data.IsWin, nc, gc, sssci);

        return jr.Data;
    }

    //Рандом выпадения выигрыша
    public static bool RBD()
    {
        // Next(1, 101) yields 1..100, so values above 50 give a 50% chance.
        return rnd.Next(1, 101) > 50;
    }

    //Формирование карт для вывода
    public static List<int> PDC(bool win, int newCard, int sc, int sci)
    {
        //Выбор игроком
        sc = PCS(sc, true);

        //Выбранная карта
        int sscv = csdc;

        //Карты которые формируются в соотвествии со способом выхода карт
        var gcs = new int[5];

        //Сгенерированная карта живет "одним щелчком выше логически", это гарантировать карту выигрышную для игрока, при необходимости проигрыша, генерируется карта ниже её и т.д.
        int sscv1 = sscv != 14 ? sscv + 1 : sscv;

        // gcs gets three cards, which fill positions 1..4 together with the player's card. On a
        // win they are one from 2..csdc, one above it (ace stays 14) and one of any value.
        if (win)
        {
            gcs[0] = GCWCD(gcs, sc, 2, sscv);
            gcs[1] = GCWCD(gcs, sc, sscv1, 14);
            gcs[2] = GCWCD(gcs, sc, 2, 14);
        }
        else
        {
            if (sscv <= 5) //От 2 до 6
            {
                gcs[0] = GCWCD(gcs, sc, 2, sscv - 1);
                gcs[1] = GCWCD(gcs, sc, 2, 14);
                gcs[2] = GCWCD(gcs, sc, sscv1, 14);
            }
            else if (sscv > 5 && sscv <= 8) //От 6 до 9
            {
                gcs[0] = GCWCD(gcs, sc, 2, sscv);
                gcs[1] = GCWCD(gcs, sc, sscv1, 14);
                gcs[2] = GCWCD(gcs, sc, sscv1, 14);
            }
            else if (sscv >= 9) //От 9 до Туз
            {
                gcs[0] = GCWCD(gcs, sc, 2, sscv - 1);
                gcs[1] = GCWCD(gcs, sc, 2, sscv);
                // No value ranks above an ace, so the joker id fills this slot.
                gcs[2] = sscv == aCard ? jCard : GCWCD(gcs, sc, sscv1);
            }
        }

        var cc = new List<int>();
        // The dealer card always comes first.
        cc.Add(newCard);

        var x = 0;
        // Slot sci, expected 1..4, takes the player's card and the other slots take gcs in order.
        // With sci outside 1..4, a fourth slot gets gcs[3], which is still 0.
        for (int i = 1; i < 5; i++)
        {
            if (i == sci)
            {
                cc.Add(sc);
            }
            else
            {
                cc.Add(gcs[x]);
                x++;
            }
        }

        return cc;
    }


    /// <summary>
    /// Возвращает значение и масть выбранной карты
    /// </summary>
    /// <param name="c"></param>
    /// <param name="cwd">Для случаев, когда нам не нужна эта карта при переборе</param>
    /// <returns></returns>
    public static int PCS(int c, bool cwd = false)
    {
        // jCard has no suit and is returned unchanged.
        if (c != jCard) //From 2 to A hearts, clubs, diamonds, spades
        {
            int ck = rnd.Next(0, 4);
            int nc = 0;
            if (ck == 0)
            {
                nc = c;
            }
            else
            {
                // Example: c = 10, ck = 2 gives 36.
                nc = c + ck * 13;
            }

            // With cwd, the suit is re-rolled until the id differs from the dealer card cdc.
            if (cwd && nc == cdc)
            {
                nc = PCS(c, cwd);
            }

            return nc;
        }

        return jCard;
    }


    /// <summary>
    /// Чем выше это значение, тем выше вероятность выигрыша. 
    /// (5% - 2, 65% - от 3 до 8, 30% - от 9 до туза)
    /// </summary>
    /// <returns></returns>
    public static int GDC()
    {
        // ck is 1..100: 1..5 gives 2, 6..70 gives 3..8 (Next excludes its upper bound), 71..100
        // gives 9..ace.
        var ck = rnd.Next(1, 101);

        if (ck <= 5)
        {
            csdc = 2;
        }
        else if (ck > 5 && ck <= 70)
        {
            csdc = rnd.Next(3, 9);
        }
        else
        {
            csdc = rnd.Next(9, aCard + 1);
        }

        cdc = PCS(csdc);
        return cdc;
    }


    /// <summary>
    /// Какой вариант 5 карты нужно сгенерировать - выигрыш или поражение
    /// </summary>
    /// <param name="lp">Процент проигрыша</param>
    /// <param name="wp">Процент выигрыша</param>
    /// <returns></returns>
    public static int GOC(int lp, int wp, int cccdc)
    {
        // The first lp rolls give a value below cccdc (a loss in FCD) and the next wp rolls give
        // one above it. The rest return cccdc, which FCD counts as a win. Example: cccdc 7, ck 30
        // gives 2..6.
        var ck = rnd.Next(1, 101);

        if (ck <= lp)
        {
            //Проигрыш, условно пройденный случай
            if (cccdc == tCard)
            {
                //если выбрана двойка, то все ок, игрок выиграет
                return cccdc;
            }
            else
            {
                //Генерируем число ниже текущей карты
                return rnd.Next(2, cccdc);
            }
        }
        else if (ck > lp && ck <= lp + wp)
        {
            //Выигрыш, если выбран туз, то пик внутри выбранного, если нет - то текущий выбранный уже туза будет, достаем гарантированно значение пика
            if (cccdc == aCard)
            {
                return jCard;
            }
            else
            {
                //Генерируем число внутри выгишного значения
                return rnd.Next(cccdc + 1, aCard + 1);
            }
        }
        else
        {
            //Идем туда, куда курсор закатится после выбора. Но на всякий слуйчай возвращаем искомое значение
            return cccdc;
        }
    }


    /// <summary>
    /// Проверка генерации уникальных значений X - contains, если уже есть - перегенерируем, проверяем X - s* (success) (победные) карты
    /// </summary>
    /// <returns></returns>
    public static int GCWCD(int[] gcs, int ssc, int sstc = 2, int eeenc = 14)
    {
        // Both bounds are inclusive, hence eeenc + 1.
        var c = rnd.Next(sstc, eeenc + 1);
        var nc = PCS(c);

        // Re-roll until the card is not already in gcs, not the player's card ssc and not the
        // dealer card cdc. Unfilled slots hold 0 and never match, since ids start at 2.
        while (gcs.Contains(nc) || nc == ssc || nc == cdc)
        {
            c = rnd.Next(sstc, eeenc + 1);
            nc = PCS(c);
        }

        return nc;
    }
}
