namespace Server.Response.Cashier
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
