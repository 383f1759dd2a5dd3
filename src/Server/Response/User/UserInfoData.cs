/*
 * Aggregates a user's id with a profile, account, level and a single bonus, each deserialized from
 * its nested JSON object and printed through its own ToString.
 */
using Newtonsoft.Json; 

namespace Server.Response.User
{
	public sealed class UserInfoData
	{
		[JsonProperty(PropertyName = "id")]
		public long Id;
		
		[JsonProperty(PropertyName = "profile")]
		public UserProfile Profile;		
		
		[JsonProperty(PropertyName = "account")]
		public Account Account;
		
		[JsonProperty(PropertyName = "level")]
		public UserLevel Level;
		
		[JsonProperty(PropertyName = "bonus")]
		public Bonus Bonus;
		
		public override string ToString()
		{
			return string.Format("Id: {0}, Profile: {1}, Level: {2}, Account: {3}, Bonus: {4}", Id, Profile, Level, Account, Bonus);
		}
	}				
}
