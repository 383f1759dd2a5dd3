/*
 * Status level number and its points, read from the number and points JSON keys;
 * FunCurrentUserStatusInfo extends it.
 */
using Newtonsoft.Json;

namespace Server.Response.Status
{
	public class FunUserStatusInfo
	{
		public FunUserStatusInfo ()
		{
		}

		[JsonProperty(PropertyName="number")]
		public int Number { get; set; }
		[JsonProperty(PropertyName="points")]
		public int Points { get; set; }

		public override string ToString() {
			return string.Format ("Number: {0}, Points: {1}", this.Number, this.Points);
		}
	}
}
