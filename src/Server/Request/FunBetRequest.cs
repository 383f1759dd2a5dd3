using System.Collections.Generic;
using Scripts.Slots.Fun.Server.http.impl;
using Server.http;

namespace Server.Request
{
	/// <summary>
	/// Base of the fun bonus-game requests: a POST with the bet per line and the number of lines.
	/// Subclasses give the path, some of them with the slot name given here.
	/// </summary>
	public abstract class FunBetRequest : FunBaseRequest
	{
		protected string _slotName;

		protected FunBetRequest()
		{
		}

		protected FunBetRequest(string slotName)
		{
			_slotName = slotName;
		}

		public int BetLine { get; set; }

		public int LinesCount { get; set; }

		public override RequestMethod GetRequestMethod()
		{
			return RequestMethod.Post;
		}

		public override IList<HttpRequestParam> CreateRequestParams()
		{
			return new List<HttpRequestParam> {
				new HttpRequestParam("betLine", BetLine),
				new HttpRequestParam("linesCount", LinesCount)
			};
		}

		public override string ToString()
		{
			return string.Format("Slot name: {0}, BetLine: {1}, LinesCount: {2}", _slotName, BetLine, LinesCount);
		}
	}
}
