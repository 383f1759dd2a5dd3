/*
 * Wraps the Account found under the JSON "account" key. ToString prints it through
 * Account.ToString, or prints nothing when it is null.
 */
using Newtonsoft.Json; 

namespace Server.Response.User
{
	public sealed class BalanceData
	{			
		[JsonProperty(PropertyName = "account")]
		public Account Account;
		
		public override string ToString()
		{
			return string.Format("Account: {0}", Account);
		}
	}				
}
