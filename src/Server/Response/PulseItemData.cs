/*
 * One entry of the pulse feed: the game key read into SlotId, the user name, an integer win sum,
 * the game name, the currency and the dt time as a long.
 */
using Newtonsoft.Json;

namespace Server.Response
{
    /// <summary>
    /// Данные пульса
    /// </summary>
    public sealed class PulseItemData
    {
        [JsonProperty(PropertyName = "game")]
        public string SlotId;

        [JsonProperty(PropertyName = "user_name")]
        public string UserName;

        [JsonProperty(PropertyName = "win_sum")]
        public int WinSum;

        [JsonProperty(PropertyName = "game_name")]
        public string GameName;

        [JsonProperty(PropertyName = "currency")]
        public string Currency;

        /// <summary>
        /// Kept as the raw long the server sends for dt.
        /// </summary>
        [JsonProperty(PropertyName = "dt")]
        public long Date;

        public PulseItemData()
        {
        }

        public override string ToString()
        {
            return string.Format("SlotId: {0}, UserName: {1}, WinSum: {2}, Currency: {3}, Date: {4}", SlotId, UserName, WinSum, Currency, Date);
        }
    }
}
