/*
 * Spin result for the Book of Ra game, adding free-game, scatter-win and wild-bonus values to the
 * shared spin response. The nullable properties carry no JSON names, so Json.NET matches them by
 * property name and leaves them null when absent.
 */
using Server.Response.Status;
using Server.Response.User;
using Newtonsoft.Json;

namespace Server.Response.Spin
{
    public class FunBookOfRaSpinResponse : FunAbstractSpinResponse
    {

        public FunBookOfRaSpinResponse() : base() { }

        //======================================================================================================================================
        // Book of Ra
        //======================================================================================================================================

        public int? FreeGame { get; set; }
		
        public long? ScatterWin { get; set; }
        public int? WildBonus { get; set; }

        public override string ToString()
        {
            return base.ToString() + string.Format("WildBonus: {0}, FreeGame: {1}, ScatterWin: {2}",WildBonus,FreeGame, ScatterWin);
        }
    }
}
