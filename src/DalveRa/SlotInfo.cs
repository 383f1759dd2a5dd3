/*
 * Describes one downloadable slot game read from a JSON object, with flags for availability,
 * update state, download progress and listing order. The JObject constructor copies each field by
 * name through JsonUtil. The computed properties read the shared SessionData singleton on every
 * access. URL builds the bundle address from the current platform, DownloadVersion and Id. Enabled
 * and UIOrder choose between the regular and Burzh variant of a flag or an order value, depending
 * on SessionData.Instance.IsBurzh.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

using Newtonsoft.Json.Linq;
using DalveRa;

namespace DalveRa
{
    [Serializable]
    public class SlotInfo
    {
        // url mask
        private const string format = "{0}/mobile/unity/prod/{1}/{2}/{3}.bundle";
        public bool NewSlot;
        public bool UpdateSlot;
        public bool ComingSoon;
        public bool IsEnabled;
        public bool EnabledForBurzh;
        public int SlotSize;
        public int NeedSize;
        public string Id;
        public int MinLevel;
        public string Name;
        public string Title;
        public int Version;
        public int NewVersion;
        public string DownloadUrl;
        public string DownloadVersion;
        public bool IsStartDownload;
        public bool IsFinishDownload;

        public int Order;
        public int BurzhOrder;

        public SlotInfo()
        {
        }

        public SlotInfo(JObject o)
        {
            NewSlot = JsonUtil.GetBool(o, "NewSlot");
            UpdateSlot = JsonUtil.GetBool(o, "UpdateSlot");
            ComingSoon = JsonUtil.GetBool(o, "ComingSoon");
            IsEnabled = JsonUtil.GetBool(o, "IsEnabled");
            EnabledForBurzh = JsonUtil.GetBool(o, "EnabledForBurzh");
            SlotSize = (int)JsonUtil.GetInt(o, "SlotSize");
            NeedSize = (int)JsonUtil.GetInt(o, "NeedSize");
            Id = JsonUtil.GetString(o, "Id");
            MinLevel = (int)JsonUtil.GetInt(o, "MinLevel");
            Name = JsonUtil.GetString(o, "Name");
            Title = JsonUtil.GetString(o, "Title");
            // Unlike the other integers, Version is read with GetLong and then cast to int; an
            // unchecked cast keeps only the low 32 bits of a larger value.
            Version = (int)JsonUtil.GetLong(o, "Version");
            NewVersion = (int)JsonUtil.GetInt(o, "NewVersion");
            DownloadUrl = JsonUtil.GetString(o, "DownloadUrl");
            DownloadVersion = JsonUtil.GetString(o, "DownloadVersion");
            IsStartDownload = JsonUtil.GetBool(o, "IsStartDownload");
            IsFinishDownload = JsonUtil.GetBool(o, "IsFinishDownload");
            Order = (int)JsonUtil.GetInt(o, "Order");
            BurzhOrder = (int)JsonUtil.GetInt(o, "BurzhOrder");
        }

        /// <summary>
        /// Builds the bundle address on every get, e.g.
        /// "{F_URL}/mobile/unity/prod/{DownloadVersion}/torrotro/{platform}/{Id}.bundle".
        /// </summary>
        public Uri URL
        {
            get
            {
                string platform = SessionData.Instance.Platform;
                // The Uri constructor throws if the composed string is not a valid absolute URI,
                // for example when F_URL has no scheme.
                return new Uri(String.Format("{0}/mobile/unity/prod/{1}/torrotro/{2}/{3}.bundle", DomainConstants.F_URL, DownloadVersion, platform, Id));
            }
        }

        public bool Enabled
        {
            get
            {
                // Example: with IsBurzh true, a slot with IsEnabled true but EnabledForBurzh false
                // reports false.
                return SessionData.Instance.IsBurzh ? EnabledForBurzh : IsEnabled;
            }
        }

        public int UIOrder
        {
            get
            {
                // Because the value is evaluated on each read, it always follows the current
                // IsBurzh setting.
                return SessionData.Instance.IsBurzh ? BurzhOrder : Order;
            }
        }
    }
}
