namespace DalveRa
{
    /// <summary>
    /// The running game's state: the current spin and double, the free games, and the bonus game.
    /// </summary>
    public static class GameState
    {
        public static CurrentGameState CurrentGame { get; set; } = new CurrentGameState();

        public static FreeGameState FreeGame { get; set; } = new FreeGameState();

        public static BonusGameState BonusGame { get; set; } = new BonusGameState();
    }
}
