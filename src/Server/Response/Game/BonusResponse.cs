/*
 * Extends the common game reply with bonus data: scores, lives, two start doors, a coefficient,
 * item, dice and symbol, each read from the key in its attribute.
 */
using Newtonsoft.Json;

namespace Server.Response.Game
{
    public class BonusResponse : GameBaseResponse
    {
        [JsonProperty(PropertyName = "scores")]
        public double Score;

        [JsonProperty(PropertyName = "lifes")]
        public int Lifes;

        [JsonProperty(PropertyName = "startDoor")]
        public int StartDoor;

        [JsonProperty(PropertyName = "startDoor2")]
        public int StartDoor2;

        /// <summary>
        /// Coef and Symbol are nullable so that a missing key stays null; ToString then prints
        /// nothing in their place.
        /// </summary>
        [JsonProperty(PropertyName = "coef")]
        public int? Coef;

        [JsonProperty(PropertyName = "item")]
        public int Item;

        [JsonProperty(PropertyName = "dice")]
        public int Dice;

        [JsonProperty(PropertyName = "symbol")]
        public int? Symbol;

        public BonusResponse()
        {
        }

        public override string ToString()
        {
            return string.Format("Score: {0}, Lives: {1}, StartDoor: {2}, Balance: {3}, Coef: {4}, Item: {5}, Dice: {6}, Symbol: {7}", Score, Lifes, StartDoor, Balance, Coef, Item, Dice, Symbol);
        }
    }
}
