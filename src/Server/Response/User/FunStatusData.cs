/*
 * User status number and points, mapped from the status and points keys. Points is a double so
 * fractional values from the server survive.
 */
using Newtonsoft.Json;

namespace Server.Response.User {

    public class FunStatusData
    {
        public FunStatusData()
        {

        }

        //{"status":1,"points":52000.0}

        [JsonProperty(PropertyName = "status")]
        public int Status { get; set; }

        [JsonProperty(PropertyName = "points")]
        public double Points { get; set; }

        public override string ToString()
        {
            return string.Format("Status: {0}, Points: {1}", Status, Points);
        }
    }
}
