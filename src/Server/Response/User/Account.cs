/*
 * Models a user account read from JSON, with main, fun, actual and points balances and a currency.
 * Balance maps onto FunBalance or MainBalance according to session and popup state at each access.
 * A value set while the CashboxPopup is open goes to MainBalance and is not read back once the
 * popup closes in fun mode.
 */
using Newtonsoft.Json; 

namespace Server.Response.User
{
	public sealed class Account
	{
		[JsonProperty(PropertyName = "mode")]
		public string Mode;
		
		[JsonProperty(PropertyName = "balance_main")]
		public double MainBalance;
		
		[JsonProperty(PropertyName = "balance_fun")]
		public double FunBalance;
		
		[JsonProperty(PropertyName = "balance_actual")]
		public double ActualBalance;
		
		[JsonProperty(PropertyName = "balance_points")]
		public double BalancePoints;
		
		[JsonProperty(PropertyName = "currency")]
		public AccountCurrency Currency;	
		
		public double Balance
		{
			get
			{
				// Fun balance applies in fun mode with the CashboxPopup closed, or whenever real
				// mode is off. For example, fun mode with the popup open in real mode gives
				// MainBalance.
				return ((SessionData.Instance.IsFun && !PopupManager.IsPopupOpened("CashboxPopup")) || !SessionData.Instance.IsRealMode) ? FunBalance : MainBalance;
			}
			set
			{
				// Writes the balance that the getter reads: FunBalance in the same cases, else
				// MainBalance.
				if ((SessionData.Instance.IsFun && !PopupManager.IsPopupOpened("CashboxPopup")) || !SessionData.Instance.IsRealMode)
				{
					FunBalance = value;
				}
				else
				{
					MainBalance = value;
				}
			}
		}
		
		public override string ToString()
		{
			return string.Format("Currency: {0}, BalancePoints: {1}, ActualBalance: {2}, FunBalance: {3}, MainBalance: {4}, Mode: {5}", Currency, BalancePoints, ActualBalance, FunBalance, MainBalance, Mode);
		}
	}				
}
