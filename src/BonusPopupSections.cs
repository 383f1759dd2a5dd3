/// <summary>
/// The parts of a bonus popup that bonus_all_info.json describes for each bonus.
/// </summary>
public enum BonusPopupSections
{
    Header = 0,
    MainText = 1,
    CentralText = 2,
    AdditionalText = 3,
    AdditionalSecondText = 4,
    GetButton = 5
}
