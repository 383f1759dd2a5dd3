using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response.Cashier
{
    /// <summary>
    /// One page of the full cashier history (/cashier/fullhistory.json): deposits, pay-outs and
    /// bonuses together, the page count, and how many card deposits the user has made.
    /// </summary>
    public sealed class CashierFullHistoryData
    {
        [JsonProperty(PropertyName = "pages")]
        public int PagesCount;

        [JsonProperty(PropertyName = "params")]
        public List<CashierFullHistoryItem> HistoryItems;

        [JsonProperty(PropertyName = "cc_deposit_count")]
        public int GetCountCreditCartDeposit;

        public CashierFullHistoryData()
        {
        }

        public override string ToString()
        {
            return string.Format("PagesCount: {0}, HistoryItems: {1}, GetCountCreditCartDeposit: {2}", PagesCount, HistoryItems, GetCountCreditCartDeposit);
        }
    }
}
