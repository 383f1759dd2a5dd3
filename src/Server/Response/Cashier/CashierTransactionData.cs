using System;
using Newtonsoft.Json;

namespace Server.Response.Cashier
{
    /// <summary>
    /// Pay-out details of a full history entry, with the keys of CashierOutHistoryItem.
    /// </summary>
    public sealed class CashierTransactionData
    {
        [JsonProperty(PropertyName = "requisites")]
        public string Requisites;

        [JsonProperty(PropertyName = "status")]
        public string Status;

        /// <summary>
        /// Null while the pay-out is not processed.
        /// </summary>
        [JsonProperty(PropertyName = "proc_dt")]
        public long? ProcDate;

        public CashierTransactionData()
        {
        }

        public override string ToString()
        {
            return String.Format("Requisites: {0}, Status: {1}, ProcDate: {2}", Requisites, Status, ProcDate);
        }
    }
}
