// Stand-in for the Unity engine (not Unity's code): assets and their loading (Resources, TextAsset, Sprite,
// Texture2D, AssetBundle, WWW). Text assets are read from EngineHost.ResourcesPath; prefabs and art are
// blank placeholders named after the asset (a prefab is filled by EngineHost.PrefabBuilders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(string name, byte[] data)
		{
			objName = name;
			this.data = data;
		}

		// UTF-8, without a byte order mark.
		public string text
		{
			get
			{
				using (StreamReader reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
				{
					return reader.ReadToEnd();
				}
			}
		}
	}

	public class Sprite : Object
	{
		internal Sprite(string name)
		{
			objName = name;
		}
	}

	public class Texture : Object
	{
		internal Texture()
		{
		}
	}

	public class Texture2D : Texture
	{
		internal byte[] data;

		internal Texture2D(string name)
		{
			objName = name;
		}
	}

	public class AssetBundle : Object
	{
		internal AssetBundle(string name)
		{
			objName = name;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			destroyed = true;
		}
	}

	public static class Resources
	{
		static readonly string[] TextExtensions = { "", ".txt", ".json", ".csv", ".bytes", ".xml", ".html", ".htm", ".yaml" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		// Without a type: a prefab (its placeholder), unless only a text file answers the path.
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			Type type = systemTypeInstance ?? typeof(Object);
			if (type == typeof(TextAsset))
			{
				return LoadText(path);
			}
			if (type == typeof(GameObject))
			{
				return LoadPrefab(path);
			}
			if (type == typeof(Object))
			{
				if (!EngineHost.PrefabBuilders.ContainsKey(path) && !cache.ContainsKey("GameObject:" + path))
				{
					TextAsset text = LoadText(path);
					if ((object)text != null)
					{
						return text;
					}
				}
				return LoadPrefab(path);
			}
			if (type == typeof(Sprite) || type == typeof(Texture) || type == typeof(Texture2D))
			{
				return Cached(type.Name + ":" + path, () =>
				{
					if (type == typeof(Sprite))
					{
						return new Sprite(AssetName(path));
					}
					return new Texture2D(AssetName(path));
				});
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.progressValue = 1f;
			op.doneFlag = true;
			return op;
		}

		internal static void ClearCache()
		{
			cache.Clear();
		}

		static Object Cached(string key, Func<Object> make)
		{
			Object found;
			if (!cache.TryGetValue(key, out found) || found == null)
			{
				found = make();
				cache[key] = found;
			}
			return found;
		}

		static string AssetName(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		// The file under ResourcesPath with that name, as is or with a text extension; null when none.
		static TextAsset LoadText(string path)
		{
			string root = EngineHost.ResourcesPath;
			if (root == null)
			{
				return null;
			}
			string basePath = Path.Combine(root, path.Replace('/', Path.DirectorySeparatorChar));
			foreach (string ext in TextExtensions)
			{
				string file = basePath + ext;
				if (File.Exists(file))
				{
					return new TextAsset(AssetName(path), File.ReadAllBytes(file));
				}
			}
			return null;
		}

		// A blank inactive-root asset named after the path's last segment, filled once by its builder.
		static GameObject LoadPrefab(string path)
		{
			return (GameObject)Cached("GameObject:" + path, () =>
			{
				EngineHost.BeginAsset();
				try
				{
					GameObject prefab = new GameObject(AssetName(path));
					Action<GameObject> builder;
					if (EngineHost.PrefabBuilders.TryGetValue(path, out builder) && builder != null)
					{
						builder(prefab);
					}
					return prefab;
				}
				finally
				{
					EngineHost.EndAsset();
				}
			});
		}
	}

	// Only local files ("file://...") are fetched: the one use reads a downloaded bundle.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly string url;
		readonly byte[] data;

		public WWW(string url)
		{
			this.url = url;
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile && File.Exists(uri.LocalPath))
			{
				data = File.ReadAllBytes(uri.LocalPath);
			}
		}

		public override bool keepWaiting
		{
			get { return false; }
		}

		// The bundle read from the file (a placeholder named after it); null when there was no file.
		public AssetBundle assetBundle
		{
			get
			{
				if (data == null)
				{
					return null;
				}
				return new AssetBundle(Path.GetFileNameWithoutExtension(new Uri(url).LocalPath));
			}
		}

		public void Dispose()
		{
		}
	}
}
