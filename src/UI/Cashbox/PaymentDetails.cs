namespace UI.Cashbox
{
    using System;

    /// <summary>
    /// Serializable lets Unity and .NET serializers handle it. QiwiPopupController reads it from
    /// SessionData once and then clears it.
    /// </summary>
    [Serializable]

    public class PaymentDetails
    {
        /// <summary>
        /// Integer value.
        /// </summary>
        public int Sum;
        
        /// <summary>
        /// Mobile phone number.
        /// </summary>
        public string PhoneNumber;

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="UI.Cashbox.PaymentDetails"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="UI.Cashbox.PaymentDetails"/>.</returns>
        public override string ToString()
        {
            return string.Format("Sum: {0}, PhoneNumber: {1}", Sum, PhoneNumber);
        }
    }
}
