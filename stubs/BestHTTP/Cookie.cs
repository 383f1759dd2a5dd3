// Stand-in for BestHTTP (not BestHTTP's code): a cookie as BestHTTP hands it to the code.
namespace BestHTTP.Cookies
{
	public sealed class Cookie
	{
		public Cookie(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; private set; }

		public string Value { get; private set; }
	}
}
