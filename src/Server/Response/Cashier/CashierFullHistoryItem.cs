using System;
using Newtonsoft.Json;

namespace Server.Response.Cashier
{
    /// <summary>
    /// One entry of the full cashier history. Pay-outs carry their requisites, status and
    /// processing time under "transaction".
    /// </summary>
    public sealed class CashierFullHistoryItem
    {
        [JsonProperty(PropertyName = "id")]
        public string Id;

        [JsonProperty(PropertyName = "sysname")]
        public string SysName;

        [JsonProperty(PropertyName = "name")]
        public string Name;

        [JsonProperty(PropertyName = "sum")]
        public double Sum;

        /// <summary>
        /// Null when the entry carries no bonus.
        /// </summary>
        [JsonProperty(PropertyName = "bonus")]
        public double? Bonus;

        [JsonProperty(PropertyName = "dt")]
        public long Date;

        [JsonProperty(PropertyName = "method_sysname")]
        public string MethodSysName;

        [JsonProperty(PropertyName = "transaction")]
        public CashierTransactionData TransactionData;

        public CashierFullHistoryItem()
        {
        }

        public override string ToString()
        {
            return String.Format("Id: {0}, SysName: {1}, Name: {2}, Sum: {3}, Bonus: {4}, Date: {5}, MethodSysName: {6}, TransactionData: {7}", Id, SysName, Name, Sum, Bonus, Date, MethodSysName, TransactionData);
        }
    }
}
