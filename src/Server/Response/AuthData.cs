/*
 * Holds the account data the server returns after authentication. Json.NET maps the JSON keys
 * login, email and fkey onto public fields, and ToString joins the three values into one line for
 * logging.
 */
using Newtonsoft.Json;

namespace Server.Response
{
    public sealed class AuthData
    {
        /// <summary>
        /// Логин
        /// </summary>
        [JsonProperty(PropertyName = "login")]
        public string Login;

        /// <summary>
        /// Email
        /// </summary>
        [JsonProperty(PropertyName = "email")]
        public string Email;

        /// <summary>
        /// Логин ключ для автоматичесгого входа
        /// </summary>
        [JsonProperty(PropertyName = "fkey")]
        public string FKey;

        public AuthData()
        {
        }

        public override string ToString()
        {
            return string.Format("Login: {0}, Email: {1}, Email: {2}", Login, Email, FKey);
        }
    }
}
