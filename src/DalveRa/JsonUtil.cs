using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DalveRa
{
    /// <summary>
    /// Reads JSON: whole files from Resources, and single fields of a JObject.
    /// </summary>
    public static class JsonUtil
    {
        /// <summary>
        /// Reads the text asset at the Resources path (without extension, e.g. "variables" or
        /// "cache/slots-size-android") and deserializes it. Default of T when there is no such
        /// asset.
        /// </summary>
        public static T DeserializeFromFile<T>(string fileName)
        {
            var asset = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
            if (asset == null)
            {
                LogUtil.E(string.Format("[JsonUtil] resource [{0}] not found", fileName));
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(asset.text);
        }

        /// <summary>
        /// The field as text; null when absent or null.
        /// </summary>
        public static string GetString(JObject o, string key)
        {
            JToken token = Field(o, key);
            return token == null ? null : token.ToString();
        }

        /// <summary>
        /// The field as a flag; false when absent or null.
        /// </summary>
        public static bool GetBool(JObject o, string key)
        {
            JToken token = Field(o, key);
            return token != null && token.ToObject<bool>();
        }

        /// <summary>
        /// The field as a whole number (callers narrow it to int where they need); 0 when absent or
        /// null.
        /// </summary>
        public static long GetInt(JObject o, string key)
        {
            return GetLong(o, key);
        }

        /// <summary>
        /// The field as a whole number; 0 when absent or null.
        /// </summary>
        public static long GetLong(JObject o, string key)
        {
            JToken token = Field(o, key);
            return token == null ? 0 : token.ToObject<long>();
        }

        private static JToken Field(JObject o, string key)
        {
            if (o == null)
            {
                return null;
            }
            JToken token = o[key];
            return token == null || token.Type == JTokenType.Null ? null : token;
        }
    }
}
