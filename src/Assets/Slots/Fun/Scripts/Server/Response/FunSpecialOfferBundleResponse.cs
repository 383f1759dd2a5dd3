/*
 * Holds a versioned, timed set of special-offer products from a server reply. Duration applies to
 * the whole set, and each BundleItem carries its current Price beside an OldPrice.
 */
using System.Collections.Generic;

namespace Assets.Slots.Fun.Scripts.Server.Response {
    class FunSpecialOfferBundleResponse {
        public int Version { get; set; }
        public long Duration { get; set; }
        public IList<BundleItem> Items { get; set; }


        public class BundleItem {
            public string ProductId { get; set; }
            public float Price { get; set; }
            /// <summary>
            /// OldPrice is a separate value, not derived from Price, and no check ties the two
            /// together.
            /// </summary>
            public float OldPrice { get; set; }
            public long Points { get; set; }

            public override string ToString() {
                return string.Format("OldPrice: {0}, Price: {1}, ProductId: {2}, Points: {3}", this.OldPrice, this.Price, this.ProductId, this.Points);
            }
        }

        public override string ToString() {
            return string.Format("Version: {0}, Duration: {1}, Items: {2}", this.Version, this.Duration, this.Items.List2Str(","));
        }
    }
}
