/*
 * Generic wrapper for a reply holding a list of T items; ToString joins them with commas.
 */
using System.Collections.Generic;

namespace Server.Request {
    public class FunItemsResponse<T> {
        public IList<T> Items { get; set; }

        public override string ToString() {
            return string.Format("Items: {0}", this.Items.List2Str(","));
        }
    }
}
