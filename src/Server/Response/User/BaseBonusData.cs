/*
 * Summarizes a bonus from JSON by system name and title. Sum, progress and bonuses_count are
 * nullable, so absent or null keys stay null instead of becoming zero, and ToString prints them as
 * empty.
 */
using Newtonsoft.Json;

namespace Server.Response.User
{
    public sealed class BaseBonusData
	{
		[JsonProperty(PropertyName = "sysname")] 
		public string SysName;

		[JsonProperty(PropertyName = "title")] 
		public string Title;

		[JsonProperty(PropertyName = "sum")] 
		public double? Sum;
		
		[JsonProperty(PropertyName = "progress")] 
		public double? Progress;
		
		[JsonProperty(PropertyName = "bonuses_count")] 
		public int? Count;

		public override string ToString()
		{
			return string.Format("[BaseBonusData] Sysname: {0}, Title: {1}, Sum: {2}, Progress: {3}, Count: {4}", SysName, Title, Sum, Progress, Count);
		}			
	}				
}
