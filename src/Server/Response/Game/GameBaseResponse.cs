/*
 * Abstract base holding the fields shared by the game replies derived from it: balance, the
 * current bonus and level, and bonus_up, which is mapped to ReceivedBonus.
 */
using Newtonsoft.Json;

namespace Server.Response.Game
{
    public abstract class GameBaseResponse
    {
        [JsonProperty(PropertyName = "balance")]
        public double Balance;

        [JsonProperty(PropertyName = "bonus")]
        public User.BaseBonusData Bonus;

        [JsonProperty(PropertyName = "level")]
        public User.LevelData Level;

        [JsonProperty(PropertyName = "bonus_up")]
        public User.BaseBonusData ReceivedBonus;

        protected GameBaseResponse()
        {
        }
    }
}
