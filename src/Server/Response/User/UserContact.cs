/*
 * Holds a user's contact details from JSON: the current mobile and email, the default contact
 * type, and confirmation flags for each.
 */
using Newtonsoft.Json; 
using System.Collections.Generic;

namespace Server.Response.User
{
	public sealed class UserContact
	{
		[JsonProperty(PropertyName = "mobile")]
		public string Mobile;
		
		[JsonProperty(PropertyName = "email")]
		public string Email;
		
		[JsonProperty(PropertyName = "default_contact_type")]
		public string DefaultContact;
		
		[JsonProperty(PropertyName = "email_is_confirmed")]
		public bool IsEmailConfirmed;
		
		[JsonProperty(PropertyName = "mobile_is_confirmed")]
		public bool IsMobileConfirmed;
		
		[JsonProperty(PropertyName = "is_mailru_email")]
		public bool IsMailRuEmail;
		
		/// <summary>
		/// Kept apart from Mobile and null when the key is absent. ToString prints the list's type
		/// name rather than its items.
		/// </summary>
		[JsonProperty(PropertyName = "all_mobiles")]
		public List<string>  MobileList;
		
		public override string ToString()
		{
			return string.Format("MobileList: {0}, IsMailRuEmail: {1}, DefaultContact: {2}, IsEmailConfirmed: {3}, Email: {4}, Mobile: {5}, IsMobileConfirmed: {6}", MobileList, IsMailRuEmail, DefaultContact, IsEmailConfirmed, Email, Mobile, IsMobileConfirmed);
		}
	}
}
