/*
 * Carries one page of cash-out history: the total page count, plus the item list that Json.NET
 * reads from the params key into HistoryItems.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response.Cashier
{
    public sealed class CashierOutHistoryData
    {
        [JsonProperty(PropertyName = "pages")]
        public short PagesCount;

        [JsonProperty(PropertyName = "params")]
        public List<CashierOutHistoryItem> HistoryItems;

        public CashierOutHistoryData()
        {
        }

        public override string ToString()
        {
            return string.Format("PagesCount: {0}, HistoryItems: {1}", PagesCount, HistoryItems);
        }
    }
}
