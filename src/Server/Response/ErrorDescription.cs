/*
 * Pairs a sysname code with its message text, both read from JSON; ErrorData matches codes against
 * SysName and lists Message.
 */
using Newtonsoft.Json;

namespace Server.Response
{
    public sealed class ErrorDescription
    {
        [JsonProperty(PropertyName = "sysname")]
        public string SysName;

        [JsonProperty(PropertyName = "message")]
        public string Message;

        public ErrorDescription()
        {
        }

        public override string ToString()
        {
            return string.Format("SysName: {0}, Message: {1}", SysName, Message);
        }
    }
}
