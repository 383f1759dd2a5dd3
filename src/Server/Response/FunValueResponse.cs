/*
 * Generic wrapper for a reply that holds one value of type T.
 */
namespace Server.Response {
    public class FunValueResponse<T> {
        public T Value { get; set; }

        public override string ToString() {
            return string.Format("Value: {0}", this.Value);
        }
    }
}
