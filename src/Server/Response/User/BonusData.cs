/*
 * Splits a user's bonuses into obtained and available lists from JSON and derives counts from
 * them. TotalCount adds the obtained bonuses to the visible available ones, and a null list counts
 * as zero.
 */
using Newtonsoft.Json; 
using System.Collections.Generic;

namespace Server.Response.User
{
	public sealed class BonusData
	{			
		[JsonProperty(PropertyName = "obtained")]
		public List<Bonus>  ObtainedBonuses;
		
		[JsonProperty(PropertyName = "available")]
		public List<Bonus> AvailableBonuses;

		public int ObtainedCount
		{
			get
			{
				return   (ObtainedBonuses!= null && ObtainedBonuses.Count >0 ) ? ObtainedBonuses.Count:0;
			}
		}
		
		public int AvailableCount
		{
			get
			{
				// Filters by VisibleBonus twice. For example, three available bonuses with one
				// hidden give 2, and all hidden give 0.
				return  (AvailableBonuses != null && AvailableBonuses.FindAll((c) => c.VisibleBonus).Count > 0) ? AvailableBonuses.FindAll((c) => c.VisibleBonus).Count : 0; 
			} 
		}

		public int TotalCount
		{
			get
			{
				return ObtainedCount + AvailableCount;
			}
		}

		public override string ToString()
		{
			return string.Format("ObtainedBonuses: {0}, AvailableBonuses: {1}", ObtainedBonuses, AvailableBonuses);
		}
	}				
}
