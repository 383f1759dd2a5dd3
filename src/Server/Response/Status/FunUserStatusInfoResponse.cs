/*
 * Pairs the user's current status, which includes their own points, with the next status. Each is
 * read from its own JSON object.
 */
using Newtonsoft.Json;

namespace Server.Response.Status
{
	public class FunUserStatusInfoResponse
	{
		public FunUserStatusInfoResponse ()
		{
		}

		[JsonProperty(PropertyName="currentStatus")]
		public FunCurrentUserStatusInfo CurrentStatus { get; set; }
		[JsonProperty(PropertyName="nextStatus")]
		public FunUserStatusInfo NextStatus { get; set; }

		public override string ToString() {
			return string.Format ("CurrentStatus: {0}, NextStatus: {1}", this.CurrentStatus, this.NextStatus);
		}

	}
}
