/*
 * Holds NextLvBonus, a list of bets and a NextSlot name, filled by Json.NET from keys matching the
 * property names. ToString joins the bets with commas.
 */
using Server.Response.Status;
using Server.Response.User;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Server.Response.Spin
{
	public class FunNextLvData
	{
        public FunNextLvData() {}

        public int NextLvBonus { get; set; }
        public IList<int> Bets { get; set; }
        public string NextSlot { get; set; }

        public override string ToString()
        {
            return string.Format("NextLvBonus: {0}, Bets: {1}, NextSlot: {2}", NextLvBonus, Bets.List2Str(","), NextSlot);
        }
    }
}
