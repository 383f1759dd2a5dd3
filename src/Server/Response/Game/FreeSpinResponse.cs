/*
 * Extends the spin reply with free-spin data: a last value, a single free score, free lines and a
 * per-game score list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response.Game
{
    public class FreeSpinResponse : SpinResponse
    {
        [JsonProperty(PropertyName = "last")]
        public int Last;

        [JsonProperty(PropertyName = "free_scores")]
        public double FreeScores;

        [JsonProperty(PropertyName = "free_lines")]
        public List<int> FreeLines;

        [JsonProperty(PropertyName="freegame_scores")]
        public List<double> FreeGameScores;

        public FreeSpinResponse()
        {
        }

        /// <summary>
        /// When the current game in DalveRa.GameState is "sharky", returns FreeGameScores as it is,
        /// which may be null. For any other game it wraps FreeScores in a new one-item list, so
        /// 12.5 becomes [12.5].
        /// </summary>
        public List<double> FgScores
        {
            get
            {
                if (DalveRa.GameState.CurrentGame.Game.Equals("sharky"))
                {
                    return FreeGameScores;
                } 
                else
                {
                    return new List<double>(){
                        FreeScores
                    };
                }
            }
        }
    }
}
