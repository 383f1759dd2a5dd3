using System.Collections.Generic;
using Server.http;

namespace Server.Request
{
	/// <summary>
	/// Switches the user's games between real money and the demo (fun) balance; the reply is a
	/// ModeData.
	/// </summary>
	public sealed class SetModeRequest : BaseGameRequest
	{
		private readonly bool _isFun;

		public SetModeRequest(bool isFun)
		{
			_isFun = isFun;
		}

		protected override List<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("action", "mode"),
				new HttpRequestParam("mode", _isFun ? "fun" : "real")
			};
		}

		public override string ToString()
		{
			return string.Format("Action: mode, Mode: {0}", _isFun ? "fun" : "real");
		}
	}
}
