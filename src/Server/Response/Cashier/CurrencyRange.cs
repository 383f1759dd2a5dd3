/*
 * Holds a currency string with the minimum and maximum amount for it, read from the currency, min
 * and max keys; a missing bound reads as 0.
 */
using Newtonsoft.Json;

namespace Server.Response.Cashier
{
    /// <summary>
    /// Данные о валюте возвращемые сервером
    /// </summary>
    public sealed class CurrencyRange
    {
        [JsonProperty(PropertyName = "currency")]
        public string Currency;

        [JsonProperty(PropertyName = "min")]
        public double Min;

        [JsonProperty(PropertyName = "max")]
        public double Max;

        public CurrencyRange()
        {
        }

        public override string ToString()
        {
            return string.Format("Currency: {0}, Min: {1}, Max: {2}", Currency, Min, Max);
        }
    }
}
