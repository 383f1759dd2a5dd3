/*
 * Describes one cash-out request as the server sends it: id, creation time, sum, requisites,
 * currency, status and an optional processing time.
 */
using System;
using Newtonsoft.Json;

namespace Server.Response.Cashier
{
    public sealed class CashierOutHistoryItem
    {
        [JsonProperty(PropertyName = "id")]
        public string Id;

        [JsonProperty(PropertyName = "dt")]
        public long Date;

        [JsonProperty(PropertyName = "sum")]
        public double Sum;

        [JsonProperty(PropertyName = "requisites")]
        public string Requisites;

        [JsonProperty(PropertyName = "currency")]
        public string Currency;

        [JsonProperty(PropertyName = "status")]
        public string Status;

        /// <summary>
        /// Nullable so that a missing or null proc_dt stays null instead of reading as 0; ToString
        /// prints 0 in that case.
        /// </summary>
        [JsonProperty(PropertyName = "proc_dt")]
        public long? ProcDate;

        public CashierOutHistoryItem()
        {
        }

        public override string ToString()
        {
            return String.Format("ProcDate: {0}, Status: {1}, Currency: {2}, Requisites: {3}, Sum: {4}, Date: {5}, Id: {6}", ProcDate.HasValue ? ProcDate.Value : 0L, Status, Currency, Requisites, Sum, Date, Id);
        }
    }
}
