/*
 * Reply of a double round, where Win holds the server's integer result.
 */
using Newtonsoft.Json;

namespace Server.Response.Game
{
    public class RedBlackDoubleResponse : GameBaseResponse
    {
        [JsonProperty(PropertyName = "win")]
        public int Win;

        public RedBlackDoubleResponse()
        {
        }

        /// <summary>
        /// True only when Win is 1; a value of 0, or any other value such as 2, reads as false.
        /// </summary>
        public bool IsWin
        {
            get { return Win == 1; }
        }

        public override string ToString()
        {
            return string.Format("Balance: {0}, IsWin: {1}", Balance, Win);
        }
    }
}
