/*
 * Name and value pair for one request field, with the value kept as text. ToString gives
 * "name=value", which the query-string builders use. NotEmpty is true only when both parts are
 * non-empty.
 */
namespace Server.http
{
	public sealed class HttpRequestParam
	{		
		public HttpRequestParam(string name, string value)
		{
			Name = name;
			Value = value;
		}
			
		public HttpRequestParam(string name, int value)
		{
			Name = name;
			Value = System.Convert.ToString(value);
		}
			    
		public HttpRequestParam(string name, double value)
		{
			Name = name;
			Value = NumberUtil.FormatDouble(value);
		}
		
		public string Name { get; private set; }
		
		public string Value { get; private set; }
		
		public bool NotEmpty()
		{
			return !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Value); 
		}
		
		public override string ToString()
		{
			return string.Format("{0}={1}", Name, Value);
		}
	}
}
