/*
 * Pairs a short flag with the personal information found under the JSON "data" key, and ToString
 * prints both.
 */
using Newtonsoft.Json; 

namespace Server.Response					
{				
	public sealed class UserData
	{
		[JsonProperty(PropertyName = "flag")]
		public short Flag;
		
		[JsonProperty(PropertyName = "data")]
		public UserPersonalInfo PersonalInfo;		
		
		public override string ToString()
		{
			return string.Format("Flag: {0}, PesonalInfo: {1}", Flag, PersonalInfo);
		}
	}
}
