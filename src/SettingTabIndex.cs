/// <summary>
/// The tabs of the Setting popup, as indexes into SettingsController.ActiveTabList; the saved one
/// (pref "SettingsActiveTab") opens next time. Tab 0, the general settings, is the one demo mode
/// always opens.
/// </summary>
public enum SettingTabIndex
{
    Profile = 1,
    UserAgreement = 2
}
