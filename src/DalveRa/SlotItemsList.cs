using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalveRa
{
	/// <summary>
	/// No JsonProperty names, so JSON keys must match SlotId and SlotFullSize by member name.
	/// Unlike the other models, this class is in the DalveRa namespace.
	/// </summary>
	public class SlotItemsList
	{		
		public List<SlotItemInfo> Slots;

		public class SlotItemInfo
		{
			public string SlotId;
			public long SlotFullSize;

			public override string ToString()
			{
				return string.Format("<SlotId: [{0}], SlotFullSize: [{1}]>", SlotId, SlotFullSize);
			}
		}
	}
}
