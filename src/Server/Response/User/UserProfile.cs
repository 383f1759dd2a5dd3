/*
 * Holds a user's profile from JSON: login, site and site group, display name, avatar, registration
 * time as a number, segment, and the nested contact details.
 */
using Newtonsoft.Json; 

namespace Server.Response.User
{
	public sealed class UserProfile
	{
		[JsonProperty(PropertyName = "login")]
		public string Login;
		
		[JsonProperty(PropertyName = "site")]
		public string Site;
		
		[JsonProperty(PropertyName = "sitegroup")]
		public string SiteGroup;
		
		[JsonProperty(PropertyName = "fakename")]
		public string FakeName;		
		
		[JsonProperty(PropertyName = "avatar")]
		public string Avatar;
		
		/// <summary>
		/// Stored as the raw long from reg_dt, with no conversion here.
		/// </summary>
		[JsonProperty(PropertyName = "reg_dt")]
		public long RegDate;
		
		[JsonProperty(PropertyName = "segment")]
		public int Segment;						
		
		[JsonProperty(PropertyName = "contact")]
		public UserContact UserContact;			
		
		public override string ToString()
		{
			return string.Format("UserContact: {0}, Segment: {1}, Avatar: {2}, RegDate: {3}, FakeName: {4}, SiteGroup: {5}, Site: {6}, Login: {7}", UserContact, Segment, Avatar, RegDate, FakeName, SiteGroup, Site, Login);
		}
	}
}
