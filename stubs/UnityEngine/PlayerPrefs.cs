// Stand-in for the Unity engine (not Unity's code): PlayerPrefs, typed key/value settings kept in a file
// under EngineHost.DataPath (written on every change and on Save, read on first use).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "playerprefs.json";

		// key -> [type, value]; type is "int" or "string".
		static Dictionary<string, string[]> values;

		public static int GetInt(string key, int defaultValue)
		{
			string v = Read(key, "int");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue)
		{
			string v = Read(key, "string");
			return v ?? defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Write(key, "int", value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			Write(key, "string", value ?? string.Empty);
		}

		public static void Save()
		{
			Store();
		}

		static Dictionary<string, string[]> Values
		{
			get
			{
				if (values == null)
				{
					Load();
				}
				return values;
			}
		}

		static string Read(string key, string type)
		{
			string[] entry;
			if (key != null && Values.TryGetValue(key, out entry) && entry.Length == 2 && entry[0] == type)
			{
				return entry[1];
			}
			return null;
		}

		static void Write(string key, string type, string value)
		{
			Values[key] = new[] { type, value };
			// Each Set here rewrites the file at once, through a temporary file. Unity keeps
			// changes in memory and writes them on Save or when the application quits.
			Store();
		}

		static string FilePath
		{
			get { return Path.Combine(EngineHost.DataPath, FileName); }
		}

		internal static void Unload()
		{
			values = null;
		}

		internal static void Load()
		{
			values = new Dictionary<string, string[]>();
			string path = FilePath;
			if (!File.Exists(path))
			{
				return;
			}
			try
			{
				Dictionary<string, string[]> read = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path));
				if (read != null)
				{
					values = read;
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs file could not be read: " + e.Message);
			}
		}

		static void Store()
		{
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			string temp = path + ".tmp";
			File.WriteAllText(temp, JsonSerializer.Serialize(Values));
			File.Move(temp, path, true);
		}
	}
}
