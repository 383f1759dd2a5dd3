using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response.Cashier
{
    /// <summary>
    /// One page of deposit history (/cashier/history.json): "pages" gives the page count and
    /// "params" holds the entries of this page, as in CashierOutHistoryData.
    /// </summary>
    public sealed class CashierHistoryData
    {
        [JsonProperty(PropertyName = "pages")]
        public long PagesCount;

        [JsonProperty(PropertyName = "params")]
        public List<CashierHistoryItem> HistoryItems;

        public CashierHistoryData()
        {
        }

        public override string ToString()
        {
            return string.Format("PagesCount: {0}, HistoryItems: {1}", PagesCount, HistoryItems);
        }
    }
}
