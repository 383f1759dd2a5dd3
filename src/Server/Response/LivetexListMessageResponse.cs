using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response
{
	/// <summary>
	/// Wraps the "messages" array. A reply without that key leaves MessageList null, not empty.
	/// </summary>
	public sealed class LivetexListMessageResponse
	{			
		[JsonProperty(PropertyName = "messages")]
		public List<LivetexCheckMessageResponse> MessageList;		
	}				
}
