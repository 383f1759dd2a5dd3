/*
 * Describes an account's currency as three JSON strings (symbol, format and code), and ToString
 * prints all three.
 */
using Newtonsoft.Json; 

namespace Server.Response.User
{
	public sealed class AccountCurrency
	{
		[JsonProperty(PropertyName = "symbol")]
		public string Symbol;
		
		[JsonProperty(PropertyName = "format")]
		public string Format;
		
		[JsonProperty(PropertyName = "code")]
		public string Code;
		
		public override string ToString()
		{
			return string.Format("Symbol: {0}, Format: {1}, Code: {2}", Symbol, Format, Code);
		}
	}
}
