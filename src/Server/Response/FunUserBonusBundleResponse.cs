/*
 * Versioned bonus table that maps string keys to int values; Items is a public field, not a
 * property.
 */
using System.Collections.Generic;

namespace Server.Response {
    public class FunUserBonusBundleResponse {
        public int Version { get; set; }
        public IDictionary<string, int> Items;

        public override string ToString() {
            return string.Format("Version: {0}, Items: {1}", this.Version, this.Items.Dic2Str());
        }
    }
}
