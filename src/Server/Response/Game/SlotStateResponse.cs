/*
 * Game reply that carries a slot's SlotSettingData under the settings key.
 */
using Newtonsoft.Json;

namespace Server.Response.Game
{
    public class SlotStateResponse : GameBaseResponse
    {
        [JsonProperty(PropertyName = "settings")]
        public SlotSettingData Settings;

        public SlotStateResponse()
        {
        }
    }
}
