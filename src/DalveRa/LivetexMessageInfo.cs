/*
 * Holds one chat message read from a JSON object: the JObject constructor copies each property by
 * name through JsonUtil, and the empty constructor leaves every field at its default.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace DalveRa
{
	[Serializable]
	public class LivetexMessageInfo
	{
		public string State;
		public string MessageText;
		public string MessageType;
		public long Timestamp;
		public int Direction;
		public long ID;

		public LivetexMessageInfo()
		{
		}

		public LivetexMessageInfo(JObject o)
		{
			State		= JsonUtil.GetString(o, "State");
			MessageText	= JsonUtil.GetString(o, "MessageText");
			MessageType	= JsonUtil.GetString(o, "MessageType");
			Timestamp	= JsonUtil.GetInt(o, "Timestamp");
			// GetInt's result is narrowed with an explicit cast for Direction, while Timestamp and
			// ID store it in long fields.
			Direction	= (int)JsonUtil.GetInt(o, "Direction");
			ID			= JsonUtil.GetInt(o, "ID");
		}
	}
}
