/*
 * Holds the server's answer to a payment request: a status string, the goto value mapped onto
 * Link, and the transaction id as a long.
 */
using Newtonsoft.Json;

namespace Server.Response.Cashier
{
    public class CashierPayResponse
    {
        [JsonProperty(PropertyName = "status")]
        public string Status;

        [JsonProperty(PropertyName = "goto")]
        public string Link;

        [JsonProperty(PropertyName = "trans_id")]
        public long TransactionId;

        public CashierPayResponse()
        {
        }

        public override string ToString()
        {
            return string.Format("Status: {0}, Link: {1}, TransactionId: {2}", Status, Link, TransactionId);
        }
    }
}
