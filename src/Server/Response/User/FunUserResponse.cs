/*
 * User profile returned by the server: level, balance and id, plus nested experience, status and
 * accumulative bonus objects. It also holds the obtained bonuses, two availability flags and a map
 * of profile references. Each property is bound to an explicit camel-case JSON key, so renaming a
 * property does not change the wire format.
 */
using Server.Response.Status;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Server.Response.User
{
    public class FunUserResponse
    {

        public FunUserResponse() {}

        [JsonProperty(PropertyName = "level")]
		public long Level { get; set; }

		[JsonProperty(PropertyName = "expData")]
		public FunExpData ExpData { get; set; }

		[JsonProperty(PropertyName = "balance")]
		public long Balance { get; set; }

		[JsonProperty(PropertyName = "statusData")]
		public FunStatusData StatusData { get; set; }

		[JsonProperty(PropertyName = "accBonusData")]
		public FunAccumulativeBonusData AccBonusData { get; set; }

		[JsonProperty(PropertyName = "obtainedBonuses")]
		public IList<string> ObtainedBonuses { get; set; }

        [JsonProperty(PropertyName = "bonusProductsUnavailable")]
		public bool BonusProductsUnavailable { get; set; }

        [JsonProperty(PropertyName = "newYearProductsUnavailable")]
        public bool NewYearProductsUnavailable { get; set; }

        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

		/// <summary>
		/// A map of string pairs that ToString renders with Dic2Str, while the nested objects print
		/// through their own ToString overrides.
		/// </summary>
		[JsonProperty(PropertyName = "profileRefs")]
		public IDictionary<string,string> ProfileRefs { get; set; }


		public override string ToString() {
			return string.Format ("Level: {0}, ExpData: {1}, Balance: {2}, StatusData: {3}, AccBonusData: {4}, ObtainedBonuses: {5}, " +
                                  "BonusProductsUnavailable: {6}, NewYearProductsUnavailable: {7}, Id: {8}, ProfileRefs: {9}",
                this.Level, this.ExpData, this.Balance, this.StatusData, this.AccBonusData, this.ObtainedBonuses.List2Str(","),
                this.BonusProductsUnavailable, this.NewYearProductsUnavailable, this.Id, this.ProfileRefs.Dic2Str());
		}
	}
}
