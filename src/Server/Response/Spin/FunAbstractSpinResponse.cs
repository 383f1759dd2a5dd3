/*
 * Base for spin replies, holding spin data plus the updated user and next-level data; subclasses
 * append their own fields to this ToString text.
 */
using Server.Response.User;

namespace Server.Response.Spin {
    public abstract class FunAbstractSpinResponse {
        public FunSpinData SpinData { get; set; }

        public FunUserResponse User { get; set; }

        public FunNextLvData NextLvData { get; set; }

        public override string ToString() {
            return string.Format("SpinData: {0}, User: {1}, NextLvData: {2}", this.SpinData, this.User, this.NextLvData);
        }
    }
}
