namespace DalveRa
{
    /// <summary>
    /// A bonus game that MainBonusController can show: Init readies it when its super game starts.
    /// </summary>
    public interface IBonusGame
    {
        void Init();
    }
}
