using UnityEngine;

namespace Server.http
{
	/// <summary>
	/// A finished HTTP exchange as the response handlers and callers read it.
	/// </summary>
	public interface IHttpResponse
	{
		int GetStatusCode();

		string GetBodyAsText();

		string GetDecodedText();

		string GetRequestName();

		string GetRequestUri();

		byte[] GetBodyAsBinary();

		Texture2D GetBodyAsTexture();

		bool IsIgnoreException();
	}
}
