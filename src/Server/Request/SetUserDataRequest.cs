/*
 * Builds a POST to /v2/user/data.json, the same path UserDataRequest reads with a GET, from eleven
 * settable strings; CreateRequestParams maps each property to its own form key and sends a null as
 * an empty value, so a save always carries every field.
 */
using System.Collections.Generic;
using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// Saves the user's personal data under the keys UserData reads back (UserPersonalInfo). An
	/// unset value goes out empty.
	/// </summary>
	public sealed class SetUserDataRequest : BaseRequest
	{
		public SetUserDataRequest()
		{
		}

		public string LastName { get; set; }

		public string FirstName { get; set; }

		public string MiddleName { get; set; }

		/// <summary>
		/// "0" or "1".
		/// </summary>
		public string Sex { get; set; }

		/// <summary>
		/// yyyy-MM-dd.
		/// </summary>
		public string BirthDate { get; set; }

		public string Country { get; set; }

		public string City { get; set; }

		public string Address { get; set; }

		public string ZipCode { get; set; }

		public string Mobile { get; set; }

		public string GoodTime { get; set; }

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Post;
		}

		public override string GetRequestPath()
		{
			return "/v2/user/data.json";
		}

		protected override string GetRequiredFields()
		{
			return null;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			// Key names differ from property names in places: BirthDate is sent as "b_dt" and
			// GoodTime as "goodtime". Values go out exactly as given, so Sex and BirthDate must
			// already be in the forms their properties describe, for example "1" for Sex.
			return new List<HttpRequestParam> {
				new HttpRequestParam("last_name", LastName ?? string.Empty),
				new HttpRequestParam("first_name", FirstName ?? string.Empty),
				new HttpRequestParam("middle_name", MiddleName ?? string.Empty),
				new HttpRequestParam("sex", Sex ?? string.Empty),
				new HttpRequestParam("b_dt", BirthDate ?? string.Empty),
				new HttpRequestParam("country", Country ?? string.Empty),
				new HttpRequestParam("city", City ?? string.Empty),
				new HttpRequestParam("address", Address ?? string.Empty),
				new HttpRequestParam("zip_code", ZipCode ?? string.Empty),
				new HttpRequestParam("mobile", Mobile ?? string.Empty),
				new HttpRequestParam("goodtime", GoodTime ?? string.Empty)
			};
		}

		/// <summary>
		/// Lists every property; a null shows as empty text, since string.Format prints null as an
		/// empty string.
		/// </summary>
		public override string ToString()
		{
			return string.Format("LastName: {0}, FirstName: {1}, MiddleName: {2}, Sex: {3}, BirthDate: {4}, Country: {5}, City: {6}, Address: {7}, ZipCode: {8}, Mobile: {9}, GoodTime: {10}",
				LastName, FirstName, MiddleName, Sex, BirthDate, Country, City, Address, ZipCode, Mobile, GoodTime);
		}
	}
}
