/*
 * Extends the base level fields with the experience range, bet range and bonus of the user's
 * current level. ToString repeats the base fields before these.
 */
using Newtonsoft.Json; 

namespace Server.Response.User
{
	public class CurrentLevelData : BaseLevelData
	{			
		[JsonProperty(PropertyName = "max_exp")]
		public double MaxExp;
		
		[JsonProperty(PropertyName = "min_exp")]
		public double MinExp;
		
		[JsonProperty(PropertyName = "min_bet")]
		public double MinBet;
		
		[JsonProperty(PropertyName = "max_bet")]
		public double MaxBet;
		
		[JsonProperty(PropertyName = "bonus")]
		public double Bonus;			

		public override string ToString()
		{
			return string.Format("LevelNumber: {0}, SysName: {1}, Name: {2}, MaxExp: {3}, MinExp: {4}, MinBet: {5}, MaxBet: {6}, Bonus: {7}", LevelNumber, SysName, Name, MaxExp, MinExp, MinBet, MaxBet, Bonus);
		}
	}				
}
