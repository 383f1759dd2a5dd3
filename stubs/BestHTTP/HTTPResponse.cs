// Stand-in for BestHTTP (not BestHTTP's code): HTTPResponse, the answer as received (status, body, the
// cookies that it set).
using System.Collections.Generic;
using System.Text;
using BestHTTP.Cookies;
using UnityEngine;

namespace BestHTTP
{
	public class HTTPResponse
	{
		internal HTTPResponse(int statusCode, byte[] data, List<Cookie> cookies)
		{
			StatusCode = statusCode;
			Data = data;
			Cookies = cookies;
		}

		public int StatusCode { get; }

		public bool IsSuccess
		{
			get { return StatusCode >= 200 && StatusCode < 300; }
		}

		public byte[] Data { get; }

		public string DataAsText
		{
			get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
		}

		// The engine's image decoding is not stood in for: a blank texture when there is a body.
		public Texture2D DataAsTexture2D
		{
			get { return Data == null ? null : new Texture2D("texture"); }
		}

		// The cookies that this answer set (Set-Cookie).
		public List<Cookie> Cookies { get; }
	}
}
