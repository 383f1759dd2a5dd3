namespace DalveRa
{
    /// <summary>
    /// Channels of the reel-stop message (EVENT_STOP_REEL, whose payload is the reel index): Game
    /// is the channel of the main game's reels, reel 0.
    /// </summary>
    public enum ChannelKey
    {
        Game = 0
    }
}
