/*
 * One page of the pulse feed: the page count and the items read from the list key; ToString passes
 * the items to StringUtil.List2Str.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response
{
    public sealed class PulseResponse
    {
        [JsonProperty(PropertyName = "pages")]
        public short PagesCount;

        [JsonProperty(PropertyName = "list")]
        public List<PulseItemData> Items;

        public PulseResponse()
        {
        }

        public override string ToString()
        {
            return string.Format("PagesCount: {0}, Pulse Items: {1}", PagesCount, StringUtil.List2Str(Items, ","));
        }
    }
}
