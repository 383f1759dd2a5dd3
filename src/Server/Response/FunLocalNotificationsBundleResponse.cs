/*
 * Holds a versioned list of local-notification definitions from a server reply. Each BundleItem
 * has a public Name plus private scheduling and text fields, which Newtonsoft.Json fills through
 * their JsonProperty attributes; inside this code only ToString reads them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response {
    public class FunLocalNotificationsBundleResponse {
        public int Version { get; set; }
        public IList<BundleItem> Items { get; set; }

        public override string ToString() {
            return string.Format("Version: {0}, Items: {1}", this.Version, this.Items.List2Str(","));
        }

        public class BundleItem {
            public string Name { get; set; }

            /// <summary>
            /// These are private, so other types cannot read them, and the attribute is what still
            /// lets deserialization set them.
            /// </summary>
            [JsonProperty(PropertyName = "interval")]
            private long Interval { get; set; }

            [JsonProperty(PropertyName = "timeFrom")]
            private long TimeFrom { get; set; }

            [JsonProperty(PropertyName = "timeTo")]
            private long TimeTo { get; set; }

            [JsonProperty(PropertyName = "title")]
            private string Title { get; set; }

            [JsonProperty(PropertyName = "message")]
            private string Message { get; set; }

            public override string ToString() {
                return string.Format("Name: {0}, Interval: {1}, TimeFrom: {2}, TimeTo: {3}, Title: {4}, Message: {5}", this.Name, this.Interval, this.TimeFrom, this.TimeTo, this.Title, this.Message);
            }
        }
    }
}
