/*
 * Lists a user's gifts with an overall Reward. Each UserGiftItem has a public Date and private
 * uuid and socialId values, which only deserialization sets and only ToString reads.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response {
    public sealed class FunUserGiftListResponse {
        public int Reward { get; set; }

        /// <summary>
        /// This is a public field rather than a property, and Newtonsoft.Json fills it the same
        /// way.
        /// </summary>
        public IList<UserGiftItem> Gifts;

        public override string ToString() {
            return string.Format("Reward: {0}, Gifts: {1}", this.Reward, this.Gifts.List2Str(","));
        }

        public sealed class UserGiftItem {
            public long Date { get; set; }

            [JsonProperty(PropertyName = "uuid")]
            private string Uuid { get; set; }

            [JsonProperty(PropertyName = "socialId")]
            private string SocialId { get; set; }

            public override string ToString() {
                return string.Format("Date: {0}, Uuid: {1}, SocialId: {2}", this.Date, this.Uuid, this.SocialId);
            }
        }
    }
}
