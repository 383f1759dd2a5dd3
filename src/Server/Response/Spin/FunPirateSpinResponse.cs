/*
 * Spin result for the Pirate game, adding SuperBarrel and SuperChest to the common spin fields.
 * Both are nullable ints with no JSON name attribute, so they bind by property name and remain
 * null when the response lacks them.
 */
using Server.Response.Status;
using Server.Response.User;
using Newtonsoft.Json;

namespace Server.Response.Spin
{
    public class FunPirateSpinResponse : FunAbstractSpinResponse
    {
        public FunPirateSpinResponse() : base() { }

        //======================================================================================================================================
        // Pirate
        //======================================================================================================================================

        public int? SuperBarrel { get; set; }
        public int? SuperChest { get; set; }

        public override string ToString()
        {
            return base.ToString() + string.Format("SuperBarrel: {0}, SuperChest: {1}",
                SuperBarrel, SuperChest);
        }
    }
}
