namespace Server.Response.Сashier
{
    /// <summary>
    /// The input fields of one payment method ("fields" of CashierSettingData).
    /// </summary>
    public sealed class CashierFields
    {
        public CashierFields()
        {
        }
    }
}
