/*
 * Describes one entry of a cashier history, filled by Json.NET from a server object using the key
 * named in each attribute. Amounts, rate and bonus arrive as doubles and the dt value as a long.
 * Keys missing from the JSON leave the numbers at 0 and the strings null.
 */
using System;
using Newtonsoft.Json;

namespace Server.Response.Cashier
{
    public sealed class CashierHistoryItem
    {
        [JsonProperty(PropertyName = "id")]
        public string Id;

        [JsonProperty(PropertyName = "sysname")]
        public string SysName;

        [JsonProperty(PropertyName = "name")]
        public string Name;

        [JsonProperty(PropertyName = "sum")]
        public double Sum;

        [JsonProperty(PropertyName = "currency")]
        public string Currency;

        [JsonProperty(PropertyName = "rate")]
        public double Rate;

        [JsonProperty(PropertyName = "bonus")]
        public double Bonus;

        /// <summary>
        /// The dt value is kept as the raw number the server sends; nothing here converts it to a
        /// date.
        /// </summary>
        [JsonProperty(PropertyName = "dt")]
        public long Date;

        [JsonProperty(PropertyName = "method_sysname")]
        public string MethodSysName;

        [JsonProperty(PropertyName = "method_name")]
        public string MethodName;

        public CashierHistoryItem()
        {
        }

        public override string ToString()
        {
            return String.Format("Id: {0}, Name: {1}, Sum: {2}, Currency: {3}, Rate: {4}, Bonus: {5}, Date: {6}, MethodName: {7}, MethodSysName: {8}, SysName: {9}", Id, Name, Sum, Currency, Rate, Bonus, Date, MethodName, MethodSysName, SysName);
        }
    }
}
