/*
 * Holds a versioned list of bonus product offers from a server reply, where each BundleItem pairs
 * a product identifier with its price, point amounts and three offer flags. Both ToString
 * overrides only build log text, and the outer one joins the items with commas.
 */
using System.Collections.Generic;

namespace Assets.Slots.Fun.Scripts.Server.Response {
    class FunBonusProductsBundleResponse {
        public int Version { get; set; }
        public IList<BundleItem> Items { get; set; }


        public class BundleItem {
            public string ProductId { get; set; }
            public float Price { get; set; }
            public long Points { get; set; }
            public int Bonus { get; set; }
            public float StatusPoints { get; set; }
            public bool BestOffer { get; set; }
            public bool PopularOffer { get; set; }
            /// <summary>
            /// The three offer flags are independent booleans, and nothing here stops more than one
            /// of them being true on the same item.
            /// </summary>
            public bool DefaultOffer { get; set; }

            public override string ToString() {
                return string.Format("DefaultOffer: {0}, PopularOffer: {1}, BestOffer: {2}, StatusPoints: {3}, Bonus: {4}, Price: {5}, Points: {6}, ProductId: {7}", this.DefaultOffer, this.PopularOffer, this.BestOffer, this.StatusPoints, this.Bonus, this.Price, this.Points, this.ProductId);
            }
        }

        public override string ToString() {
            return string.Format("Version: {0}, Items: {1}", this.Version, this.Items.List2Str(","));
        }
    }
}
