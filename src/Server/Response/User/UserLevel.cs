/*
 * Gives a flat view of the user's level from JSON: name, system name, number, points against
 * max_points, experience, max bet and bonus.
 */
using Newtonsoft.Json; 

namespace Server.Response.User
{
	public sealed class UserLevel
	{		
		[JsonProperty(PropertyName = "name")]
		public string Name;
		
		[JsonProperty(PropertyName = "sysname")]
		public string SysName;
		
		[JsonProperty(PropertyName = "points")]
		public double Points;
		
		[JsonProperty(PropertyName = "max_points")]
		public double MaxPoints;
		
		[JsonProperty(PropertyName = "max_bet")]
		public double MaxBet;
		
		[JsonProperty(PropertyName = "bonus")]
		public double Bonus;
		
		/// <summary>
		/// The JSON key here is level_number, while BaseLevelData reads the number from "level".
		/// </summary>
		[JsonProperty(PropertyName = "level_number")]
		public int LevelNumber;
		
		[JsonProperty(PropertyName = "exp")]
		public double Exp;
		
		public override string ToString()
		{
			return string.Format("Name: {0}, SysName: {1}, Points: {2}, MaxPoints: {3}, MaxBet: {4}, Bonus: {5}, LevelNumber: {6}, Exp: {7}", Name, SysName, Points, MaxPoints, MaxBet, Bonus, LevelNumber, Exp);
		}
	}				
}
