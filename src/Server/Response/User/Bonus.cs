/*
 * Models one bonus from JSON, with nullable count, sum, date, progress and seconds, so missing
 * keys stay null. The deposit sums stay as strings, and current_bonus may hold a nested bonus of
 * the same type.
 */
using Newtonsoft.Json; 

namespace Server.Response.User
{
	public sealed class Bonus
	{
		/// <summary>
		/// Has no JsonProperty name, so a JSON key matching VisibleBonus by member name would still
		/// set it; otherwise it stays true. BonusData.AvailableCount counts only available bonuses
		/// where it is true.
		/// </summary>
		public bool VisibleBonus = true;
		
		[JsonProperty(PropertyName = "count")]
		public int? Count;
		
		[JsonProperty(PropertyName = "id")]
		public string Id;
		
		[JsonProperty(PropertyName = "sysname")] 
		public string SysName;

		[JsonProperty(PropertyName = "name")] 
		public string Name;

		[JsonProperty(PropertyName = "link")] 
		public string Link;

		[JsonProperty(PropertyName = "sum")] 
		public double? Sum;
		
		[JsonProperty(PropertyName = "min_dep_sum")] 
		public string MinDepSum;
		
		[JsonProperty(PropertyName = "max_dep_sum")] 
		public string MaxDepSum;
		
		[JsonProperty(PropertyName = "bonus_popup_sum")]
		public string BonusPopupSum;

		[JsonProperty(PropertyName = "dt")]
		public long? Date;
		
		[JsonProperty(PropertyName = "progress")] 
		public double? Progress;
		
		[JsonProperty(PropertyName = "left_seconds")] 
		public int? LeftSeconds;
		
		[JsonProperty(PropertyName = "priority")]
		public int Priority;
		
		/// <summary>
		/// Same type as this class, so bonuses can nest, and ToString prints the nested one
		/// recursively.
		/// </summary>
		[JsonProperty(PropertyName = "current_bonus")] 
		public Bonus CurrentBonus;
		
		public override string ToString()
		{
			return string.Format("Count: {0}, Id: {1}, SysName: {2}, Name: {3}, Link: {4}, Sum: {5}, MinDepSum: {6}, MaxDepSum: {7}, Progress: {8}, Date: {9}, LeftSeconds: {10}, Priority: {11}, VisibleBonus: {12}, CurrentBonus: {13}", 
				Count, Id, SysName, Name, Link, Sum, MinDepSum, MaxDepSum, Progress, Date, LeftSeconds, Priority, VisibleBonus, CurrentBonus);
		}
	}				
}
