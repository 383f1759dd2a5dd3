// Stand-in for BestHTTP (not BestHTTP's code): HTTPResponse, the answer as received (status, body, the
// cookies that it set).
using System;
using System.Collections.Generic;
using System.Text;
using BestHTTP.Cookies;
using UnityEngine;

namespace BestHTTP
{
	public class HTTPResponse : IDisposable
	{
		internal HTTPResponse(int statusCode, string message, byte[] data, List<Cookie> cookies)
		{
			StatusCode = statusCode;
			Message = message;
			Data = data;
			Cookies = cookies;
		}

		public int StatusCode { get; protected set; }

		public string Message { get; protected set; }

		public bool IsSuccess
		{
			get { return StatusCode >= 200 && StatusCode < 300; }
		}

		public byte[] Data { get; internal set; }

		public string DataAsText
		{
			get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
		}

		// The engine's image decoding is not stood in for: a texture object that carries the bytes.
		public Texture2D DataAsTexture2D
		{
			get
			{
				if (Data == null)
				{
					return null;
				}
				Texture2D texture = new Texture2D("texture");
				texture.data = Data;
				return texture;
			}
		}

		// The cookies that this answer set (Set-Cookie).
		public List<Cookie> Cookies { get; internal set; }

		public void Dispose()
		{
		}
	}
}
