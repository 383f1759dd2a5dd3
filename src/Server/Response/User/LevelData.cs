/*
 * Groups a user's experience, progress and points with two levels. The current level carries
 * experience and bet ranges, while the next level has only the base number, system name and name.
 */
using Newtonsoft.Json; 

namespace Server.Response.User
{
	public class LevelData
	{	
		[JsonProperty(PropertyName = "exp")]
		public double Exp;
		
		[JsonProperty(PropertyName = "progress")]
		public double Progress;
		
		[JsonProperty(PropertyName = "points")]
		public double Points;
		
		[JsonProperty(PropertyName = "current_level")]
		public CurrentLevelData CurrentLevel;
		
		[JsonProperty(PropertyName = "next_level")]
		public BaseLevelData NextLevel;
		
		public override string ToString()
		{
			return string.Format("Exp: {0}, Progress: {1}, Points: {2}, CurrentLevel: {3}, NextLevel: {4}", Exp, Progress, Points, CurrentLevel, NextLevel);
		}
	}				
}
