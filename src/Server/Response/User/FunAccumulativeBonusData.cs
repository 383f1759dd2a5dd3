/*
 * State of an accumulative bonus: its current step, the remaining time and the reward, read from
 * the step, remainingTime and reward keys. RemainingTime is a long, while the other two are ints.
 */
using Newtonsoft.Json;

namespace Server.Response.User {

    public class FunAccumulativeBonusData
    {
        public FunAccumulativeBonusData()
        {
        }

        [JsonProperty(PropertyName = "step")]
        public int Step { get; set; }

        [JsonProperty(PropertyName = "remainingTime")]
        public long RemainingTime { get; set; }

        [JsonProperty(PropertyName = "reward")]
        public int Reward { get; set; }

        public override string ToString()
        {
            return string.Format("Step: {0}, RemainingTime: {1}, Reward: {2}", Step, RemainingTime, Reward);
        }
    }
}
