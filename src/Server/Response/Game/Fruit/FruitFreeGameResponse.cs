/*
 * Carries a fruit free game reply: lives, mid symbols, scores and the shift key read into
 * NewPosition, on top of the balance, bonus and level fields of GameBaseResponse.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response.Game.Fruit
{
    public class FruitFreeGameResponse : GameBaseResponse
    {
        [JsonProperty(PropertyName = "lifes")]
        public int Lives;

        [JsonProperty(PropertyName = "midSymbols")]
        public List<int> MidSymbols;

        [JsonProperty(PropertyName = "scores")]
        public double Score;

        [JsonProperty(PropertyName = "shift")]
        public int NewPosition;

        public FruitFreeGameResponse()
        {
        }

        public override string ToString()
        {
            return string.Format(" Balance: {0}, Lifes: {1}, Scores: {2}, NewPosition: {3}", Balance, Lives, Score, NewPosition);
        }
    }
}
