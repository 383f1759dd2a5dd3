/*
 * Holds a user's personal details read from JSON as plain strings: names, sex, birth date,
 * country, city, address, zip code, mobile and goodtime. None of these values are parsed or
 * validated.
 */
using Newtonsoft.Json; 

namespace Server.Response
{
	public sealed class UserPersonalInfo
	{		
		[JsonProperty(PropertyName = "last_name")]
		public string LastName;
		
		[JsonProperty(PropertyName = "first_name")]
		public string FirstName;
		
		[JsonProperty(PropertyName = "middle_name")]
		public string MiddleName;
		
		[JsonProperty(PropertyName = "sex")]
		public string Sex;
		
		/// <summary>
		/// The birth date stays the raw b_dt string, with no date parsing here.
		/// </summary>
		[JsonProperty(PropertyName = "b_dt")]
		public string BirthDate;
		
		[JsonProperty(PropertyName = "country")]
		public string Country;
		
		[JsonProperty(PropertyName = "city")]
		public string City;
		
		[JsonProperty(PropertyName = "address")]
		public string Address;
		
		[JsonProperty(PropertyName = "zip_code")]
		public string ZipCode;
		
		/// <summary>
		/// Separate from UserContact.Mobile; nothing here links the two.
		/// </summary>
		[JsonProperty(PropertyName = "mobile")]
		public string Mobile;
		
		[JsonProperty(PropertyName = "goodtime")]
		public string GoodTime;
		
		public override string ToString()
		{
			return string.Format("LastName: {0}, FirstName: {1}, MiddleName: {2}, Sex: {3}, BirthDate: {4}, Country: {5}, Address: {6}, City: {7}, ZipCode: {8}, Mobile: {9}, GoodTime: {10}", LastName, FirstName, MiddleName, Sex, BirthDate, Country, Address, City, ZipCode, Mobile, GoodTime);
		}			
	}
}
