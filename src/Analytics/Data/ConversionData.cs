/*
 * Holds the AppsFlyer conversion payload as Json.NET maps it from JSON keys to fields. It exposes
 * the referrer decoded from base64 and the raw click id for the controller that reads them.
 */
using Analytics;
using Analytics.Data;
using Newtonsoft.Json;

namespace Analytics.Data
{
    public class ConversionData
    {
        [JsonProperty(PropertyName = "af_status")]
        public string Status;

        [JsonProperty(PropertyName = "click_time")]
        public string ClickTime;

        [JsonProperty(PropertyName = "campaign")]
        public string Referrer;

        [JsonProperty(PropertyName = "clickid")]
        public string ClickId;

        [JsonProperty(PropertyName = "install_time")]
        public string InstallTime;

        public string GetReferrer
        {
            // Decodes the campaign value on every read; the raw form stays in Referrer.
            get { return StringUtil.FromBase64(Referrer); }
        }

        public string GetClickId
        {
            get { return ClickId; }
        }

        public override string ToString()
        {
            return string.Format("ConversionData => Click time {0}, encoded referrer: {1}, decoded referrer: {2}, click id: {3}, install time: {4}",
                ClickTime, Referrer, GetReferrer, GetClickId, InstallTime);
        }
    }
}
