namespace Server.Response.Cashier
{
    /// <summary>
    /// The base of the cashier input fields; CashierMoneyField and CashierNumberField give their
    /// own settings.
    /// </summary>
    public abstract class CashierField
    {
        protected CashierField()
        {
        }
    }
}
