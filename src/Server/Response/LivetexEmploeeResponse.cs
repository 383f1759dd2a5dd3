/*
 * Holds an employee record (id, first and last name, avatar URL) and builds a display name from
 * it.
 */
using System;
using Newtonsoft.Json;

namespace Server.Response
{
    public class LivetexEmploeeResponse
    {
        [JsonProperty(PropertyName = "employee_id")]
        public string EmployeeID;

        [JsonProperty(PropertyName = "first_name")]
        public string FirstName;

        [JsonProperty(PropertyName = "last_name")]
        public string LastName;

        [JsonProperty(PropertyName = "avatar_url")]
        public string AvatarURL;

        public LivetexEmploeeResponse()
        {
        }

        /// <summary>
        /// Empty when both names are null or empty. Otherwise it joins the first and last name with
        /// a space, so a missing last name leaves a trailing space, as in "X ".
        /// </summary>
        public string GetName
        {
            get 
            {
                if (String.IsNullOrEmpty(FirstName) && String.IsNullOrEmpty(LastName))
                    return String.Empty;

                return String.Format("{0} {1}", FirstName, LastName);
            }
        }
    }
}
