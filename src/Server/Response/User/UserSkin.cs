/*
 * Holds the name of the user's skin, read from the skin key.
 */
using System;
using Newtonsoft.Json;

namespace Server.Response.User
{
    public sealed class UserSkin
    {
        private const string Original = "origin";

        [JsonProperty(PropertyName = "skin")]
        public string Skin;

        public UserSkin()
        {
        }

        /// <summary>
        /// True when Skin equals "origin" ignoring case, so "ORIGIN" also counts; Skin must not be
        /// null when this is read.
        /// </summary>
        public bool Origin
        {
            get { return Skin.Equals(Original, StringComparison.OrdinalIgnoreCase); }
        }

        public override string ToString()
        {
            return string.Format("UserSkin: {0}", Skin);
        }
    }
}
