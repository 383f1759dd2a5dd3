namespace DalveRa
{
    /// <summary>
    /// Shared constant values of the slot scripts.
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// No amount, no index: zero.
        /// </summary>
        public const int NONE = 0;
    }
}
