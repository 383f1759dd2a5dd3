/*
 * Adds a cards list to the red-black double reply, so this reply also carries Win and IsWin.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response.Game
{
    public class FiveCardsDoubleResponse : RedBlackDoubleResponse
    {
        [JsonProperty(PropertyName = "cards")]
        public List<int> Cards;

        public FiveCardsDoubleResponse()
        {
        }

        /// <summary>
        /// Copies Cards into a new array on every read; Cards must not be null when this is read.
        /// </summary>
        public int[] CardsArray
        {
            get { return Cards.ToArray(); }
        }

        public override string ToString()
        {
            return string.Format("Balance: {0}, Win: {1}, Cards: {2}", Balance, Win, StringUtil.List2Str(Cards, ","));
        }
    }
}
