/*
 * Json.NET settings that ignore null values, so nulls are neither written out nor applied to
 * members when reading.
 */
using Newtonsoft.Json;

namespace Server.Response
{
    public class CustomJsonSerializerSettings : JsonSerializerSettings
    {
        public CustomJsonSerializerSettings()
        {
            NullValueHandling = NullValueHandling.Ignore;
        }
    }
}
