/*
 * Describes one cashier setting as the server sends it: names and action, the linked cashier and
 * billing with their ids, rebill numbers, a disabled flag, deposit and cash-out ranges, the field
 * set and the last billing error. Json.NET fills each field from the key in its attribute and
 * builds nested objects such as CurrencyRange the same way. ToString prints all fields on one
 * line, with nested ones shown through their own ToString.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Server.Response.Cashier
{
    public sealed class CashierSettingData
    {
        [JsonProperty(PropertyName = "sysname")]
        public string SysName;

        [JsonProperty(PropertyName = "name")]
        public string Name;

        [JsonProperty(PropertyName = "action")]
        public string Action;

        /// <summary>
        /// Nullable ids let an absent key stay null instead of reading as 0.
        /// </summary>
        [JsonProperty(PropertyName = "cashier_id")]
        public int? CashierId;

        [JsonProperty(PropertyName = "cashier")]
        public string Cashier;

        [JsonProperty(PropertyName = "cashier_domain")]
        public string CashierDomain;

        [JsonProperty(PropertyName = "billing_id")]
        public int? BillingId;

        [JsonProperty(PropertyName = "billing")]
        public string Billing;

        [JsonProperty(PropertyName = "last_success_billed_number")]
        public string LastSuccessBilledNumber;

        /// <summary>
        /// A missing disabled key leaves this false, so IsDisabled reads false unless the server
        /// sends true.
        /// </summary>
        [JsonProperty(PropertyName = "disabled")]
        public bool IsDisabled;

        [JsonProperty(PropertyName = "rebill_numbers")]
        public List<string> RebillNumbers;

        /// <summary>
        /// The deposit and cash-out ranges stay null when their keys are absent.
        /// </summary>
        [JsonProperty(PropertyName = "deposit_range")]
        public CurrencyRange DepositRange;

        [JsonProperty(PropertyName = "cashout_range")]
        public CurrencyRange CashoutRange;

        [JsonProperty(PropertyName = "fields")]
        public CashierFields Fields;

        [JsonProperty(PropertyName = "last_billing_error")]
        public string LastBillingError;

        public CashierSettingData()
        {
        }

        public override string ToString()
        {
            return string.Format("Fields: {0}, CashoutRange: {1}, RebillNumbers: {2}, Billing: {3}, CashierDomain: {4}, Cashier: {5}, Action: {6}, SysName: {7}, Name: {8}, CashierId: {9}, BillingId: {10}, IsDisabled: {11}, DepositRange: {12}, LastBillingError: {13}", Fields, CashoutRange, RebillNumbers, Billing, CashierDomain, Cashier, Action, SysName, Name, CashierId, BillingId, IsDisabled, DepositRange, LastBillingError);
        }
    }
}
