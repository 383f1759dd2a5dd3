/*
 * Two reply shapes for password operations: one carries the new password and the fkey value as
 * LoginKey, the other carries only the password.
 */
using Newtonsoft.Json;

namespace Server.Response
{
    /// <summary>
    /// Запрос на смену пароля
    /// </summary>
    public sealed class PasswordResponse
    {
        [JsonProperty(PropertyName = "password")]
        public string Password;

        [JsonProperty(PropertyName = "fkey")]
        public string LoginKey;

        public PasswordResponse()
        {
        }
    }

    public class RestorePasswordResponse
    {
        [JsonProperty(PropertyName = "password")]
        public string Password;

        public RestorePasswordResponse() {}

        public override string ToString()
        {
            return string.Format("Password: {0}", Password);
        }
    }
}
