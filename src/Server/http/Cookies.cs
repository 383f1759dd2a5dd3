/*
 * Immutable name and value pair for one cookie. HttpClient turns it into a BestHTTP cookie on
 * send, and HttpResponse builds it from received cookies.
 */
using System;

namespace Server.http
{
	public sealed class Cookies
	{
		private readonly string _name;
		private readonly string _value;
			
		public Cookies(string name, string value)
		{
			_name = name;
			_value = value;		
		}	
		
		public string Name
		{
			get { return _name; }
		}
		
		public string Value
		{
			get { return _value; }
		}
		
		public override string ToString()
		{
			return String.Format("Name: {0}, Value: {1}", Name, Value);
		}
	}
}
