/*
 * Reads the JSON "subject" array into a list of subject strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Server.Response
{
    public class SupportSettingsResponse
	{
		[JsonProperty(PropertyName = "subject")]
		public List<string>  Subjects;		
	}		
}
