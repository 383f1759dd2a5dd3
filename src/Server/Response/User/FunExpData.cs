/*
 * Experience figures for the user: the value for the current level, the total, and the value tied
 * to the next level. The next-level key is spelled nexLvExp, and the property uses the same
 * spelling.
 */
using Newtonsoft.Json;

namespace Server.Response.User {

    public class FunExpData
    {
        public FunExpData()
        { 
        }

        [JsonProperty(PropertyName = "curLvExp")]
        public long CurLvExp { get; set; }

        [JsonProperty(PropertyName = "exp")]
        public long Exp { get; set; }

        [JsonProperty(PropertyName = "nexLvExp")]
        public long NexLvExp { get; set; }

        public override string ToString()
        {
            return string.Format("CurLvExp: {0}, Exp: {1}, NexLvExp: {2}", CurLvExp, Exp, NexLvExp);
        }

    }
}
