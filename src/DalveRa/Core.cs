namespace DalveRa
{
    /// <summary>
    /// Delegates shared by the game hall's scripts.
    /// </summary>
    public static class Core
    {
        /// <summary>
        /// Tells a slot list item which index is now the current one, and whether the list should
        /// be moved so that it comes to the centre (SlotsList.Refreshed).
        /// </summary>
        public delegate void SlotRefreshItemDelegate(int slotIndex, bool needCentered);
    }
}
