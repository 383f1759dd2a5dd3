/*
 * Wraps one boolean availability flag read from a server reply.
 */
namespace Server.Response {
    public class FunAdColonyRequiredLevelResponse {
        public bool IsAvailable { get; set; }

        public override string ToString() {
            return string.Format("IsAvailable: {0}", this.IsAvailable);
        }
    }
}
