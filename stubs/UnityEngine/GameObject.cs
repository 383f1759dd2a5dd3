// Stand-in for the Unity engine (not Unity's code): GameObject with its components, active state, tag,
// scene-wide lookups and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformC;
		internal bool activeSelfFlag = true;
		internal bool isAsset;
		internal bool dontDestroyOnLoad;
		internal string tagValue = "Untagged";

		public GameObject(string name)
		{
			objName = name;
			isAsset = EngineHost.BuildingAsset;
			transformC = new Transform();
			transformC.go = this;
			components.Add(transformC);
			EngineHost.RegisterGameObject(this);
		}

		public Transform transform
		{
			get { return transformC; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return tagValue; }
			// Any string is accepted as a tag here, unlike Unity, which throws a UnityException
			// when the tag is not defined in the project's tag list.
			set { tagValue = value; }
		}

		public bool activeSelf
		{
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelfFlag)
				{
					return false;
				}
				Transform p = transformC.parentT;
				return (object)p == null || p.go.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value || destroyed)
			{
				return;
			}
			activeSelfFlag = value;
			EngineHost.SyncTree(this);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type componentType)
		{
			if (destroyed)
			{
				return null;
			}
			Component c = EngineHost.CreateComponent(componentType);
			c.go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				EngineHost.RegisterBehaviour(mb);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		internal T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T)
				{
					result.Add((T)(object)c);
				}
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			foreach (GameObject go in Subtree(false))
			{
				T found = go.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			foreach (GameObject go in Subtree(includeInactive))
			{
				result.AddRange(go.GetComponents<T>());
			}
			return result.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transformC; (object)t != null; t = t.parentT)
			{
				T found = t.go.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		// Depth first, this object first; inactive objects (and what is under them) only when asked.
		internal List<GameObject> Subtree(bool includeInactive)
		{
			List<GameObject> result = new List<GameObject>();
			if (includeInactive || activeInHierarchy)
			{
				CollectSubtree(this, includeInactive, result);
			}
			return result;
		}

		static void CollectSubtree(GameObject go, bool includeInactive, List<GameObject> result)
		{
			result.Add(go);
			foreach (Transform child in go.transformC.children)
			{
				if (includeInactive || child.go.activeSelfFlag)
				{
					CollectSubtree(child.go, includeInactive, result);
				}
			}
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			SendMessage(methodName, value, true, options);
		}

		void SendMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = EngineHost.Deliver(this, methodName, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError(string.Format("SendMessage {0} has no receiver!", methodName));
			}
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, false, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			BroadcastMessage(methodName, parameter, true, options);
		}

		void BroadcastMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in Subtree(false))
			{
				if (!go.destroyed && EngineHost.Deliver(go, methodName, value, hasValue))
				{
					received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError(string.Format("BroadcastMessage {0} has no receiver!", methodName));
			}
		}

		// ---- scene-wide lookups (active objects of the loaded scenes) ----

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				// Only the object's own name is compared, unlike Unity, which also reads a name
				// containing '/' as a path through the hierarchy.
				if (go.objName == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				// A tag that is not defined simply matches nothing and gives null in this stub,
				// unlike Unity, which throws a UnityException.
				if (go.tagValue == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
