/*
 * Holds a slot's betting settings, read by Json.NET: bet4life, the minimum, maximum and default
 * bet, and the bets list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response.Game
{
    public sealed class SlotSettingData
    {
        [JsonProperty(PropertyName = "bet4life")]
        public double Bet4life;

        [JsonProperty(PropertyName = "min_bet")]
        public double MinBet;

        [JsonProperty(PropertyName = "max_bet")]
        public double MaxBet;

        [JsonProperty(PropertyName = "default_bet")]
        public double DefaultBet;

        [JsonProperty(PropertyName = "bets")]
        public List<double> Bets;

        public SlotSettingData()
        {
        }

        /// <summary>
        /// Passes Bets to StringUtil.List2Str with a comma separator to build the logged text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[SlotSettingData] Bet4life: {0}, MinBet: {1}, MaxBet: {2}, DefaultBet: {3}, ListBet {4}", Bet4life, MinBet, MaxBet, DefaultBet, StringUtil.List2Str(Bets, ","));
        }
    }
}
