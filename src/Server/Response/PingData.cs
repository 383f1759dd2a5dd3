/*
 * Answer to a ping: the pong flag, which stays false when the key is missing, and the server's
 * version string.
 */
using Newtonsoft.Json;

namespace Server.Response
{
    public sealed class PingData
    {
        [JsonProperty(PropertyName = "pong")]
        public bool Pong;

        [JsonProperty(PropertyName = "version")]
        public string Version;

        public PingData()
        {
        }

        public override string ToString()
        {
            return string.Format("Pong: {0}, Version: {1}", Pong, Version);
        }
    }
}
