/*
 * Reports installs and deposits to AppsFlyer. The component survives scene loads and starts the
 * SDK only when the session is online. It receives attribution data through
 * didReceiveConversionData, which saves a decoded referrer and a click id into PlayerPrefs for
 * non-organic installs until the session marks each as updated. LogDeposit sends a Deposit event
 * for each call plus a first or second deposit marker. ParseDepositHistory, on launches that are
 * multiples of AF_PeriodicalUpdate, fetches cashier history, reports deposits newer than the
 * session's last billing date made through the listed pay types, and then moves that date forward.
 */
namespace Analytics
{
    using Analytics.Data;
    using DalveRa;
    using Newtonsoft.Json;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class AppsFlyerController : BaseController
    {
        /// <summary>
        /// Payment method system names whose history entries ParseDepositHistory reports.
        /// ArrayList.Contains compares the strings exactly, so case matters.
        /// </summary>
        private static readonly ArrayList PayTypes = new ArrayList { "qiwi", "mk" };

        void Awake()
        {
            DontDestroyOnLoad(this);
            // Needs an AppsFlyerTrackerCallbacks component on this GameObject, whose callback is
            // routed to didReceiveConversionData.
            gameObject.GetComponent<AppsFlyerTrackerCallbacks>().callback = didReceiveConversionData;
        }

        // Use this for initialization
        void Start()
        {
            // Set your app ID, which would be the one on iTunes or other App Stores like Google Play or Amazon. 
            if(!session.IsOfflineMode)
            {
                string developKey = "YOUR_APPSFLYER_DEV_KEY";

                // Logs only whether a key is set, printing *** rather than the key itself.
                LogUtil.D("[AppsFlyerController] develop key => " + (string.IsNullOrEmpty(developKey) ? "none" : "***"));

                AppsFlyer.setAppID(Application.identifier);
                AppsFlyer.init(developKey, "AppsFlyerTrackerCallbacks");
            }
        }

        private void CallReceiveConversionData(string s)
        {
        }

        public void didReceiveConversionData(string conversionData)
        {
            LogUtil.D("[AppsFlyerController] Did receive conversion data => " + conversionData);

            try
            {
                // Parsing runs only while at least one of the referrer and tracking id flags is
                // still unset. Once both are true, later conversion callbacks are only logged.
                if(!session.IsReferrerUpdated || !session.IsTrIdUpdated){
                    ConversionData convData = JsonConvert.DeserializeObject<ConversionData>(conversionData, ServerHelper.jsonSettings);
    
                    // Only non-organic installs are processed, matched case-insensitively. A
                    // payload without af_status leaves Status null, so Equals throws and the catch
                    // below logs the error.
                    if (convData != null && convData.Status.Equals("Non-organic", StringComparison.OrdinalIgnoreCase))
                    {
                        LogUtil.D("Did receive Non-organic conversion data => " + convData.ToString());
    
                        //проставляем referrer
                        if (!string.IsNullOrEmpty(convData.GetReferrer) && !convData.GetReferrer.Equals("None", StringComparison.OrdinalIgnoreCase))
                        {
                            // GetReferrer is the base64-decoded campaign value. Saving a referrer
                            // does not set IsReferrerUpdated; only an empty or "None" referrer
                            // sets it.
                            PlayerPrefs.SetString("googleReferrer", convData.GetReferrer);
                        }
                        else {
                            session.IsReferrerUpdated = true;
                        }
                        
                        // Literal tokens such as "{clickid}" are rejected.
                        if(!string.IsNullOrEmpty(convData.GetClickId) && !session.IsTrIdUpdated &&
                           !convData.GetClickId.Equals("{clickid}", StringComparison.OrdinalIgnoreCase) && 
                           !convData.GetClickId.Equals("{click_id}", StringComparison.OrdinalIgnoreCase) && 
                           !convData.GetClickId.Equals("{transaction_id}", StringComparison.OrdinalIgnoreCase) && 
                           !convData.GetClickId.Equals("{track_id}", StringComparison.OrdinalIgnoreCase) && 
                           !convData.GetClickId.Equals("{trackid}", StringComparison.OrdinalIgnoreCase) 
                           ) {
                           
                            // Saved only when the click id is non-empty, no tracking id has been
                            // recorded yet, and it matches none of the listed brace tokens
                            // case-insensitively. For example "{ClickId}" is rejected while
                            // "abc123" is saved.
                            PlayerPrefs.SetString("realTransactionId", convData.GetClickId);
                        }else {
                            // Reached for any empty or rejected click id. It is also reached when
                            // IsTrIdUpdated is already true, where the assignment changes nothing.
                            session.IsTrIdUpdated = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Both deserialization errors and the null-Status case end here; the exception is
                // logged and the callback returns normally.
                LogUtil.D("[AppsFlyerController] -------- didReceiveConversionData exception start -------- ");
                LogUtil.E(ex);
                LogUtil.D("[AppsFlyerController] -------- didReceiveConversionData exception end -------- ");
            }
        }

        // depositCurrency - валюта депозита
        // depositSum  - сумма депозита
        // Integer countDeposit - порядковый номер покупки
        public static void LogDeposit(string currency, int sum,  int countDeposit = 0)
        {
            // Regular event from list of Recommended In App Purchase Events
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            // The sum is sent as a whole-number string with quantity fixed at 1; e.g. currency
            // "USD" with sum 500 gives af_revenue "500".
            eventValue.Add("af_currency", currency);
            eventValue.Add("af_revenue", sum.ToString());
            eventValue.Add("af_quantity", "1");

            LogUtil.D("--------- LogDeposit CREDIT CARD start ---------");
            LogUtil.D(eventValue.ToString());
            LogUtil.D("--------- LogDeposit CREDIT CARD end ---------");
            AppsFlyer.trackRichEvent("Deposit", eventValue);

            // A countDeposit of 0 sends Deposit_first and 1 sends Deposit_second. A value of 2 or
            // more sends nothing beyond the Deposit event. A negative value also yields
            // Deposit_second, because only 0 maps to first.
            if (countDeposit < 2)
            {
                string eventName = string.Format("Deposit_{0}", countDeposit == 0 ? "first" : "second");
                LogUtil.D("--------- LogDeposit first or second deposit start ---------");
                LogUtil.D(eventName);
                LogUtil.D("--------- LogDeposit first or second deposit end ---------");
                AppsFlyer.trackEvent(eventName, "true");
            }
        }

        /// <summary>
        /// Парсинг истории платежей для платежей через карты
        /// </summary>
        public static void ParseDepositHistory()
        {
            try
            {
                // Missing counters default to 0, and 0 passes the modulo check below, so such a
                // launch qualifies.
                long launchCount = GamePrefs.GetLong("launchCount", 0);
                // Runs only on launches that are multiples of AF_PeriodicalUpdate; if it were 5,
                // launches 0, 5 and 10 would fetch history. A zero constant would make the modulo
                // throw, and the catch would log it.
                if(launchCount % Constants.AF_PeriodicalUpdate == 0)
                {
                    LogUtil.D("[AppsFlyerController] -------- ParseDepositHistory start -------- ");
                    
                    SessionData session = SessionData.Instance;

                    // Requests the first page of cashier history with AF_PerPage entries; all
                    // processing happens in the callback.
                    ServerHelper.CashierHistory(1, "%2B", Constants.AF_PerPage,
                        delegate (List<Server.Response.Cashier.CashierHistoryItem> list, int pages)
                    {
                        // A null or empty list leaves LastBillingDate unchanged.
                        if (list != null && list.Count > 0)
                        {
                            //сортируем по датам
                            list.Sort(delegate (Server.Response.Cashier.CashierHistoryItem x, Server.Response.Cashier.CashierHistoryItem y)
                            {
                                // Comparing y to x sorts newest first, so list[0] is the latest
                                // payment.
                                return y.Date.CompareTo(x.Date);
                            });

                            // Read before the update at the end of this callback. LastBillingDate
                            // then becomes the newest entry's date whether or not any event was
                            // sent, so later runs only look at entries dated after it.
                            long lastBillingDate = session.LastBillingDate;
                            List<Server.Response.Cashier.CashierHistoryItem> newItemList = new List<Server.Response.Cashier.CashierHistoryItem>();
                            
                            foreach (Server.Response.Cashier.CashierHistoryItem item in list)
                            {
                                // Only strictly later dates count as new, so an entry dated
                                // exactly LastBillingDate is treated as already seen.
                                if (item.Date > lastBillingDate)
                                    newItemList.Add(item);
                            }
                            
                            if (newItemList.Count > 0)
                            {
                                Dictionary<string, string> eventValue = new Dictionary<string, string>();

                                LogUtil.D("----------- ParseDepositHistory items start -----------");
                                foreach (Server.Response.Cashier.CashierHistoryItem item in newItemList)
                                {
                                    bool paySysOk = !string.IsNullOrEmpty(item.MethodSysName);
                                    
                                    // Only entries whose method name is in PayTypes produce
                                    // events. Other new entries are skipped but still move
                                    // LastBillingDate forward.
                                    if (paySysOk && PayTypes.Contains(item.MethodSysName))
                                    {
                                        // One dictionary is reused, so it is cleared each time;
                                        // otherwise Add would throw on the repeated af_currency
                                        // key.
                                        eventValue.Clear();
                                        eventValue.Add("af_currency", item.Currency);
                                        eventValue.Add("af_revenue", item.Sum.ToString());
                                        eventValue.Add("af_quantity", "1");
                                        AppsFlyer.trackRichEvent("Deposit", eventValue);
                                        LogUtil.D(item.ToString());
                                    }
                                }
                                
                                LogUtil.D("----------- ParseDepositHistory items end -----------");
                            }
                            
                            //запоминаем дату последнего платежа
                            session.LastBillingDate = list[0].Date;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                LogUtil.D("[AppsFlyerController] -------- ParseDepositHistory exception start -------- ");
                LogUtil.E(ex);
                LogUtil.D("[AppsFlyerController] -------- ParseDepositHistory exception end -------- ");
            }
        }
    }

}
