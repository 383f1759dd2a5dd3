/*
 * Holds one message record as the server returns it: a numeric id and uid, the text, a type, a
 * direction code and the created_at time stored as an int.
 */
using System;
using Newtonsoft.Json;

namespace Server.Response
{
    public sealed class LivetexCheckMessageResponse
    {
        [JsonProperty(PropertyName = "id")]
        public long ID;

        [JsonProperty(PropertyName = "uid")]
        public int UID;

        [JsonProperty(PropertyName = "text")]
        public string Text;

        [JsonProperty(PropertyName = "type")]
        public string Type;

        [JsonProperty(PropertyName = "direction")]
        public int Direction;

        [JsonProperty(PropertyName = "created_at")]
        public int Timestamp;

        public LivetexCheckMessageResponse()
        {
        }
    }
}
