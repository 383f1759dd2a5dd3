using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DalveRa
{
    /// <summary>
    /// Typed settings kept in PlayerPrefs. Every value is stored as text under its key: numbers in
    /// the invariant culture, flags as "true"/"false", strings as they are, and any other object as
    /// JSON. A key that is missing, empty or not readable as the asked type gives the default.
    /// </summary>
    public static class GamePrefs
    {
        /// <summary>
        /// Stores the value under the key, replacing what was there, and saves the prefs. Null
        /// stores an empty text, which reads back as the default.
        /// </summary>
        public static void Add(string key, object value)
        {
            PlayerPrefs.SetString(key, ToText(value));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The value under the key: deserialized from JSON when isObject is true (lists,
        /// dictionaries, objects), converted from its text otherwise.
        /// </summary>
        public static T Get<T>(string key, T defaultValue, bool isObject)
        {
            string text = PlayerPrefs.GetString(key, string.Empty);
            if (string.IsNullOrEmpty(text))
            {
                return defaultValue;
            }
            if (isObject)
            {
                return JsonConvert.DeserializeObject<T>(text);
            }
            return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        /// <summary>
        /// "true" or "1" read as true, "false" or "0" as false (any case).
        /// </summary>
        public static bool GetBool(string key, bool defaultValue = false)
        {
            string text = PlayerPrefs.GetString(key, string.Empty).Trim();
            if (text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (text == "0" || text.Equals("false", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue, false);
        }

        public static long GetLong(string key, long defaultValue = 0)
        {
            return Get(key, defaultValue, false);
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Get(key, defaultValue, false);
        }

        public static double GetDouble(string key, double defaultValue = 0)
        {
            return Get(key, defaultValue, false);
        }

        /// <summary>
        /// The slot list stored under "slotList" (a JSON array of SlotInfo objects), each entry
        /// read by SlotInfo's JSON constructor. Empty when nothing is stored.
        /// </summary>
        public static List<SlotInfo> GetSlotList()
        {
            var list = new List<SlotInfo>();
            string text = PlayerPrefs.GetString("slotList", string.Empty);
            if (string.IsNullOrEmpty(text))
            {
                return list;
            }
            try
            {
                foreach (JToken item in JArray.Parse(text))
                {
                    var slot = item as JObject;
                    if (slot != null)
                    {
                        list.Add(new SlotInfo(slot));
                    }
                }
            }
            catch (JsonException e)
            {
                LogUtil.E(string.Format("[GamePrefs] slot list is not readable: {0}", e.Message));
            }
            return list;
        }

        private static string ToText(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value is string)
            {
                return (string)value;
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            if (value.GetType().IsPrimitive || value is decimal)
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return JsonConvert.SerializeObject(value);
        }
    }
}
