/*
 * Holds the mode string the server reports, together with the balance for that mode.
 */
using Newtonsoft.Json;

namespace Server.Response
{
    public sealed class ModeData
    {
        [JsonProperty(PropertyName = "mode")]
        public string Mode;

        [JsonProperty(PropertyName = "balance")]
        public double Balance;

        public ModeData()
        {
        }

        public override string ToString()
        {
            return string.Format("Mode: {0}, Balance: {1}", Mode, Balance);
        }
    }
}
