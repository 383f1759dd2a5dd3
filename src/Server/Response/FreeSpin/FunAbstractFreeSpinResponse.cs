/*
 * Base shape for free-spin replies, holding spin data, a nullable Last value and the updated user
 * and next-level data; subclasses add game-specific fields and append them to this ToString text.
 */
using Server.Response.Spin;
using Server.Response.User;
using Scripts.Slots.Fun.Server.Response;

namespace Server.Response.FreeSpin {
    public abstract class FunAbstractFreeSpinResponse {
        public FunSpinData SpinData { get; set; }

        public int? Last { get; set; }

        public FunUserResponse User;

        public FunNextLvData NextLvData;

        public override string ToString() {
            return string.Format("SpinData: {0}, Last: {1}, User: {2}, NextLvData: {3}", this.SpinData, this.Last, this.User, this.NextLvData);
        }
    }
}
