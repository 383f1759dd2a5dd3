namespace UI.Cashbox
{
    /// <summary>
    /// Cash-in payment methods. The values index the cashier's per-method arrays and toggles, and
    /// the names are parsed from the UI with Enum.Parse.
    /// </summary>
    public enum PaymentType
    {
        CreditCard = 0,
        QIWI = 1,
        Mobile = 2
    }
}
