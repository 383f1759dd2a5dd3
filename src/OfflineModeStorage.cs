using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Server.Response;
using Server.Response.Game;
using DalveRa;

/// <summary>
/// Cached spin responses per winning line, keyed 1..19.
/// </summary>
public static class OfflineModeStorage
{
    private const string Template = "{\"data\":{%sym%,\"balance\":\"0\",\"level\":{\"exp\":0,\"progress\":0,\"points\":\"0\",\"current_level\":{\"level\":0,\"sysname\":\"start\",\"name\":\"Начальный\",\"max_exp\":8,\"min_exp\":0,\"min_bet\":1,\"max_bet\":500,\"bonus\":0},\"next_level\":{\"level\":1,\"sysname\":\"bronze\",\"name\":\"Бронза\"}},\"bonus\":{\"bonuses_count\":0,\"sum\":0,\"currency\":\"RUB\",\"sysname\":\"stub\",\"title\":\"Бонус\",\"progress\":0}},\"ttl\":0,\"state\":200}";

    private static Dictionary<int, string[]> spinData;
    private static Random rnd = new Random();

    static OfflineModeStorage()
    {
        // spinData is always null at this point, so this only creates the dictionary.
        if (spinData == null || spinData.Count == 0)
        {
            spinData = new Dictionary<int, string[]>();
        }

        LogUtil.D(Template);
    }


    /// <summary>
    /// Инициализация офлайн спинов
    /// </summary>
    /// <param name="slotName">Имя слота</param>
    public static void Init(string slotName)
    {
        try
        {
            // Cleared first so lines from a previously loaded slot aren't mixed in.
            spinData.Clear();

            // Костыль для удаления суффикса -fun
            slotName = slotName.Contains("-fun") ? slotName.Replace("-fun", string.Empty) : slotName;

            // A missing or empty asset leaves its key absent.
            for (int i = 1; i < 20; i++)
            {
                //busters-spins-1-1
                var key = string.Format("cache/slot/{0}-spins-1-{1}", slotName, i);
                var asset = (UnityEngine.TextAsset)UnityEngine.Resources.Load(key, typeof(UnityEngine.TextAsset));

                if (asset != null && !String.IsNullOrEmpty(asset.text))
                {
                    // One spin per line; empty lines (e.g. after the last newline) are skipped.
                    var lines = asset.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    int size = lines.Length;
                    string[] data = new string[lines.Length];

                    for (int j = 0; j < size; j++)
                    {
                        data[j] = lines[j];
                    }

                    spinData.Add(i, data);
                }
            }
        }
        catch
        {
            // Any exception ends loading, and lines added before it stay in spinData.
            LogUtil.D("Load spins failed");
        }
    }


    /// <summary>
    /// Получить данные для спина
    /// </summary>
    /// <param name="fiveCardDouble">Нужно ли пятикарточное двойное?</param>
    /// <param name="line">На какой линии выиграл спин</param>
    /// <returns></returns>
    public static SpinResponse GetSpinData(bool fiveCardDouble, int line)
    {
        SpinResponse response = null;

        // Throws KeyNotFoundException if Init loaded nothing for this line.
        var lines = spinData[line];
        if (lines != null && lines.Length > 0)
        {
            //Выбрать случайную линию и получить её данные
            var data = lines[rnd.Next(0, lines.Length)];

            //Заменяем кэс с данными для десериализации, тут проценты, масштаб ставки и т.д.
            data = Template.Replace("%sym%", data);

            // Each cached line is spliced into the "data" object, so it must be JSON members
            // without outer braces.
            var json = JsonConvert.DeserializeObject<JsonDataResponse<SpinResponse>>(data, ServerHelper.jsonSettings);

            if (json != null)
            {
                response = json.Data;
            }

            //Далее модифицируем значения джекпота, используя размер ставки игрока
            for (var i = 0; i < response.Scores.Count; i++)
            {
                // Example: a cached score of 3 with Bet 10 becomes 30.
                response.Scores[i] = response.Scores[i] * GameState.CurrentGame.Bet;
            }

            if (fiveCardDouble)
            {
                // Sets OfflineDouble's dealerCardValue and dealerCard, which a later FiveCardsDouble
                // call relies on.
                response.CardForDouble = OfflineDouble.NewDealerCard();
            }
        }

        return response;
    }
}
