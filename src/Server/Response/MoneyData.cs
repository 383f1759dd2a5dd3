/*
 * Carries a single balance value read from the JSON "balance" key, which ToString prints.
 */
using Newtonsoft.Json;

namespace Server.Response
{
    public class MoneyData
	{
		[JsonProperty(PropertyName = "balance")]
		public double Balance;
		
		public override string ToString()
		{
			return string.Format("Balance: {0}", Balance);
		}		
	}
}
