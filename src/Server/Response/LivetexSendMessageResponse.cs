/*
 * Holds the reply to a sent message (its id, the created_at timestamp and a success flag), read
 * from JSON and printable through ToString.
 */
using Newtonsoft.Json; 

namespace Server.Response
{
	public sealed class LivetexSendMessageResponse
	{		
		[JsonProperty(PropertyName = "id")]
		public long ID;
		
		/// <summary>
		/// The created_at value is kept as a raw long and is not converted to a date here.
		/// </summary>
		[JsonProperty(PropertyName = "created_at")]
		public long Timestamp;
		
		[JsonProperty(PropertyName = "success")]
		public bool Success;
		
		public override string ToString()
		{
			return string.Format("ID: {0}, Timestamp: {1}, Success: {2}", ID, Timestamp, Success);
		}
	}				
}
