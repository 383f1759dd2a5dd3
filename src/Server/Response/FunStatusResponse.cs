/*
 * Wraps a single status string read from a server reply.
 */
namespace Server.Response {
    public class FunStatusResponse {
        public string Status { get; set; }

        public override string ToString() {
            return string.Format("Status: {0}", this.Status);
        }
    }
}
