using Newtonsoft.Json;

namespace Server.Response.Сashier
{
	/// <summary>
	/// The input fields of one payment method: the sum and the number (phone or card). Either
	/// stays null when its key is absent.
	/// </summary>
	public sealed class CashierFields
	{
		[JsonProperty(PropertyName = "sum")]
		public CashierMoneyField Sum;

		[JsonProperty(PropertyName = "number")]
		public CashierNumberField Number;

		public CashierFields()
		{
		}

		public override string ToString()
		{
			return string.Format("Sum: {0}, Number: {1}", Sum, Number);
		}
	}
}
