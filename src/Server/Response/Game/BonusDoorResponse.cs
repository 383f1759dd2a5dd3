/*
 * Extends the common game reply with the scores and integer coefficient of a bonus door reply;
 * ToString also prints the inherited Balance.
 */
using Newtonsoft.Json;

namespace Server.Response.Game
{
    public class BonusDoorResponse : GameBaseResponse
    {
        [JsonProperty(PropertyName = "scores")]
        public double Scores;

        [JsonProperty(PropertyName = "coef")]
        public int Coef;

        public BonusDoorResponse()
        {
        }

        public override string ToString()
        {
            return string.Format("Score: {0}, Balance: {1}, Coef: {2}", Scores, Balance, Coef);
        }
    }
}
