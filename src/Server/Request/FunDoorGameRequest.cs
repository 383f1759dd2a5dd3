namespace Server.Request
{
	/// <summary>
	/// Fun door bonus game of a slot: slot "fruit" gives "/game/door/fruit".
	/// </summary>
	public class FunDoorGameRequest : FunBetRequest
	{
		public FunDoorGameRequest(string slotName) : base(slotName)
		{
		}

		public override string GetRequestPath()
		{
			return string.Format("/game/door/{0}", _slotName);
		}
	}
}
