using Newtonsoft.Json;

namespace Server.Response
{
	/// <summary>
	/// The envelope of every API reply: {"data":…, "ttl":0, "state":200}, with "error" present
	/// only when the request failed. JsonDataResponse adds "data".
	/// </summary>
	public class BaseJsonResponse
	{
		[JsonProperty(PropertyName = "error")]
		public ErrorData Error;

		[JsonProperty(PropertyName = "state")]
		public short State;

		[JsonProperty(PropertyName = "ttl")]
		public long Ttl;

		public BaseJsonResponse()
		{
		}

		public override string ToString()
		{
			return string.Format("Ttl: {0}, State: {1}, Error: {2}", Ttl, State, Error);
		}
	}
}
