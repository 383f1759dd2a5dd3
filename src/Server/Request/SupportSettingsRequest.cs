using Server.http;
using Server.http.impl;

namespace Server.Request
{
	/// <summary>
	/// The subjects a support message can have (SupportSettingsResponse).
	/// </summary>
	public sealed class SupportSettingsRequest : EmptyRequest
	{
		public SupportSettingsRequest()
		{
		}

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Get;
		}

		public override string GetRequestPath()
		{
			return "/support/settings.json";
		}
	}
}
