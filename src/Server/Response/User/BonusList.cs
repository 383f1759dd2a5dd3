using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response.User
{
	/// <summary>
	/// The bonus descriptions file (bonus/bonus_all_info.json on the static host): {"items":[…]}.
	/// </summary>
	public sealed class BonusList
	{
		[JsonProperty(PropertyName = "items")]
		public List<BonusInfoItem> Items;

		public BonusList()
		{
		}

		public override string ToString()
		{
			return string.Format("Items: {0}", Items);
		}
	}
}
