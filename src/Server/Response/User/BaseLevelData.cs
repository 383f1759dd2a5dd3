/*
 * Holds a level's number, system name and display name from JSON. CurrentLevelData extends it, and
 * LevelData uses it directly for the next level.
 */
using Newtonsoft.Json; 

namespace Server.Response.User
{
	public class BaseLevelData
	{	
		[JsonProperty(PropertyName = "level")]
		public int LevelNumber;
		
		[JsonProperty(PropertyName = "sysname")]
		public string SysName;
		
		[JsonProperty(PropertyName = "name")]
		public string Name;
		
		public override string ToString()
		{
			return string.Format("LevelNumber: {0}, SysName: {1}, Name: {2}", LevelNumber, SysName, Name);
		}
	}				
}
