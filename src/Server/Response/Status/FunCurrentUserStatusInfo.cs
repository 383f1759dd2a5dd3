/*
 * Current user status, which adds the user's own points to the number and points of
 * FunUserStatusInfo. The user's points are a double so fractional values survive.
 */
using Newtonsoft.Json;

namespace Server.Response.Status
{
    public class FunCurrentUserStatusInfo : FunUserStatusInfo
    {
        //{"number":0,"points":0,"userPoints":287225.5}

        public FunCurrentUserStatusInfo() : base() {}

        [JsonProperty(PropertyName="userPoints")]
		public double UserPoints { get; set; }

		public override string ToString() {
			return string.Format ("Number: {0}, Points: {1}, UserPoints: {2}", this.Number, this.Points, this.UserPoints);
		}
	}
}
