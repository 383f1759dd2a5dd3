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
		static readonly string[] TextExtensions = { ".txt", ".json" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		// Without a type: a prefab (its placeholder).
		public static Object Load(string path)
		{
			return LoadPrefab(path);
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(TextAsset))
			{
				return LoadText(path);
			}
			if (systemTypeInstance == typeof(GameObject))
			{
				return LoadPrefab(path);
			}
			if (systemTypeInstance == typeof(Sprite))
			{
				return Cached("Sprite:" + path, () => new Sprite(AssetName(path)));
			}
			if (systemTypeInstance == typeof(Texture2D))
			{
				return Cached("Texture2D:" + path, () => new Texture2D(AssetName(path)));
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.progress = 1f;
			op.isDone = true;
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

		// The file under ResourcesPath with that name and a text extension; null when none.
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

	// Only local files ("file://...") are fetched, at once: the one use reads a downloaded bundle.
	public class WWW : YieldInstruction
	{
		readonly string file;

		public WWW(string url)
		{
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile && File.Exists(uri.LocalPath))
			{
				file = uri.LocalPath;
			}
		}

		// The bundle in the file (a placeholder named after it); null when there was no file.
		public AssetBundle assetBundle
		{
			get { return file == null ? null : new AssetBundle(Path.GetFileNameWithoutExtension(file)); }
		}

		public void Dispose()
		{
		}
	}
}
