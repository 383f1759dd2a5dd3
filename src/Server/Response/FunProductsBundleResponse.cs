/*
 * Holds the versioned product catalogue from a server reply. Each BundleItem carries a status
 * string, an Active flag, price and point amounts, a bonus, status points, three offer flags and
 * an optional Hash; ToString lists every field for logging.
 */
using System.Collections.Generic;

namespace Server.Response {
    public class FunProductsBundleResponse {
        public int Version { get; set; }
        public IList<BundleItem> Items { get; set; }

        public override string ToString() {
            return string.Format("Version: {0}, Items: {1}", this.Version, this.Items.List2Str(","));
        }

        public class BundleItem {
            /// <summary>
            /// Status is free text here, and no values are checked.
            /// </summary>
            public string Status { get; set; }

            public string ProductId { get; set; }

            public bool Active { get; set; }

            public float Price { get; set; }

            public long Points { get; set; }

            public int Bonus { get; set; }

            public float StatusPoints { get; set; }

            public bool BestOffer { get; set; }

            public bool PopularOffer { get; set; }

            public bool DefaultOffer { get; set; }

            /// <summary>
            /// Hash is nullable, so an item without one keeps null rather than 0.
            /// </summary>
            public int? Hash { get; set; }

            public override string ToString() {
                return string.Format("Status: {0}, ProductId: {1}, Active: {2}, Price: {3}, Points: {4}, Bonus: {5}, StatusPoints: {6}, BestOffer: {7}, PopularOffer: {8}, DefaultOffer: {9}, Hash: {10}", this.Status, this.ProductId, this.Active, this.Price, this.Points, this.Bonus, this.StatusPoints, this.BestOffer, this.PopularOffer, this.DefaultOffer, this.Hash);
            }
        }
    }
}
