/*
 * Extends CashierField with a number_prefix map of string keys to string values, read by Json.NET;
 * ToString appends it to the base text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response.Cashier
{
    public sealed class CashierNumberField : CashierField
    {
        [JsonProperty(PropertyName = "number_prefix")]
        public IDictionary<string, string> NumberPrefix;

        public CashierNumberField()
        {
        }

        public override string ToString()
        {
            return string.Format("{0}, NumberPrefix: {1}", base.ToString(), NumberPrefix);
        }
    }
}
