/*
 * Maps the list of slots from a server reply: the JSON key "items" becomes SlotItems, and each
 * SlotItem reads title, name, level, state and version from its lower-case keys. The sealed inner
 * type is referred to as FunSlotsListData.SlotItem.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Server.Response;

namespace Server.Response {
    public class FunSlotsListData {
        [JsonProperty(PropertyName = "items")]
        public List<SlotItem> SlotItems { get; set; }

        public override string ToString() {
            return string.Format("SlotItems: {0}", this.SlotItems.List2Str(","));
        }

        public sealed class SlotItem {
            [JsonProperty(PropertyName = "title")]
            public string Title { get; set; }

            [JsonProperty(PropertyName = "name")]
            public string Name { get; set; }

            [JsonProperty(PropertyName = "level")]
            public int Level { get; set; }

            [JsonProperty(PropertyName = "state")]
            public int State { get; set; }

            [JsonProperty(PropertyName = "version")]
            public int Version { get; set; }

            public override string ToString() {
                return string.Format("Title: {0}, Name: {1}, Level: {2}, State: {3}, Version: {4}", this.Title, this.Name, this.Level, this.State, this.Version);
            }
        }
    }
}
