using System;
using BestHTTP;
using UnityEngine;

namespace UI.Cashbox
{
    /// <summary>
    /// The payment page of a card deposit, which belongs to the payment provider. OpenUrl shows the
    /// page at url in the device's browser; when the player comes back to the game, the outcome is
    /// read from the same address. A page that answers one of the billing results (bill_visa_ok,
    /// re_bill_visa_ok, bill_visa_fail) hands it to callback, any other page counts as left
    /// unfinished (pressedNavClose), and a page that cannot be loaded calls failedCallback.
    /// </summary>
    public class OpenUrlController : MonoBehaviour
    {
        public string url;

        public Action<string> callback;

        public Action failedCallback;

        /// <summary>
        /// True from OpenUrl until the player is back and the page's outcome is asked for.
        /// </summary>
        private bool isPageOpen;

        public void OpenUrl()
        {
            isPageOpen = true;
            Application.OpenURL(url);
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused || !isPageOpen)
            {
                return;
            }

            isPageOpen = false;
            new HTTPRequest(new Uri(url), OnPageLoaded).Send();
        }

        private void OnPageLoaded(HTTPRequest request, HTTPResponse response)
        {
            if (response == null || !response.IsSuccess)
            {
                LogUtil.W(this, string.Format("Payment page [{0}] could not be loaded.", url));
                if (failedCallback != null)
                {
                    failedCallback();
                }
                return;
            }

            string result = (response.DataAsText ?? string.Empty).Trim();
            if (result != Constants.VisaBillingSuccess && result != Constants.VisaReBillingSuccess && result != Constants.VisaBillingFailure)
            {
                result = Constants.WebViewClosed;
            }

            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
