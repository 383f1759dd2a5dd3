/*
 * Spin result for the Garage game, carrying CardForDouble, SelectBox and SelectKey on top of the
 * FunAbstractSpinResponse fields. Each is nullable, so a field the server leaves out reads as null
 * rather than 0. ToString appends these three directly after the base text.
 */
using Server.Response.Status;
using Server.Response.User;
using Newtonsoft.Json;

namespace Server.Response.Spin
{
    public class FunGarageSpinResponse : FunAbstractSpinResponse
    {
        public FunGarageSpinResponse() : base() { }

        //======================================================================================================================================
        // Garage
        //======================================================================================================================================

        public int? CardForDouble { get; set; }
        public int? SelectBox { get; set; }
        public int? SelectKey { get; set; }

        public override string ToString()
        {
            return base.ToString() + string.Format("CardForDouble: {0}, SelectBox: {1}, SelectKey: {2}",
                this.CardForDouble, this.SelectBox, this.SelectKey);
        }

        //======================================================================================================================================
    }
}
