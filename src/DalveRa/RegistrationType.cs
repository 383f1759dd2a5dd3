namespace DalveRa
{
    /// <summary>
    /// The screen that asked for the registration popup.
    /// </summary>
    public enum RegistrationType
    {
        Billing = 0,
        Support = 1,
        Settings = 2
    }
}
