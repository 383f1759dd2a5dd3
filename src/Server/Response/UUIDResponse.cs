/*
 * Server reply carrying a single uuid string, read from the uuid key.
 */
using Newtonsoft.Json;

namespace Server.Response
{
    public class UUIDResponse
    {
		public UUIDResponse() {
		}

        [JsonProperty(PropertyName="uuid")]
		public string Uuid { get; set; }

		public override string ToString ()
		{
			return string.Format ("Uuid: {0}", Uuid);
		}
    }
}
