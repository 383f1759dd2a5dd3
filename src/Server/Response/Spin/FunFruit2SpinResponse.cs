/*
 * Spin result for the Fruit2 game, adding FreeGame, CardForDouble and a list of bonus entries to
 * the shared spin response. The values have no explicit JSON names and stay null when the server
 * omits them. ToString appends them to the base text with no separator.
 */
using Server.Response.Status;
using Server.Response.User;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Server.Response.Spin
{
    public class FunFruit2SpinResponse : FunAbstractSpinResponse
    {
        public FunFruit2SpinResponse() : base() {}

        //======================================================================================================================================
        // Fruit2
        //======================================================================================================================================

        public int? FreeGame { get; set; }
        public int? CardForDouble { get; set; }
        public IList<FunFruit2BonusData> BonusData { get; set; }

        public override string ToString()
        {
            return base.ToString() + string.Format("FreeGame: {0}, CardForDouble: {1}, BonusData: {2}",
                   this.FreeGame,this.CardForDouble, this.BonusData.List2Str(","));
        }
    }
}
