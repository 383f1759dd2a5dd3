using Newtonsoft.Json;

namespace Server.Response.Сashier
{
	/// <summary>
	/// What every cashier input field has: its name and its caption. CashierMoneyField and
	/// CashierNumberField add their own settings.
	/// </summary>
	public abstract class CashierField
	{
		[JsonProperty(PropertyName = "name")]
		public string Name;

		[JsonProperty(PropertyName = "title")]
		public string Title;

		protected CashierField()
		{
		}

		public override string ToString()
		{
			return string.Format("Name: {0}, Title: {1}", Name, Title);
		}
	}
}
