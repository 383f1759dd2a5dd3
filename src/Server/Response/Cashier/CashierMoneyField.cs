/*
 * Extends CashierField with the limits and conversion data of a money input: minimum and maximum
 * sum, an exchange value and its currency, all read by Json.NET. ToString appends them to the base
 * text.
 */
using Newtonsoft.Json;

namespace Server.Response.Cashier
{
    public sealed class CashierMoneyField : CashierField
    {
        [JsonProperty(PropertyName = "min_sum")]
        public double MinSum;

        [JsonProperty(PropertyName = "max_sum")]
        public double MaxSum;

        [JsonProperty(PropertyName = "money_exchange")]
        public double MoneyExchange;

        [JsonProperty(PropertyName = "money_currency")]
        public string MoneyCurency;

        public CashierMoneyField()
        {
        }

        public override string ToString()
        {
            return string.Format("{0}, MinSum: {1}, MoneyExchange: {2}, MoneyCurency: {3}, MaxSum: {4}", base.ToString(), MinSum, MoneyExchange, MoneyCurency, MaxSum);
        }
    }
}
