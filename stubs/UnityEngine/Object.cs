// Stand-in for the Unity engine (not Unity's code): Object, the base of everything the engine owns, with
// its destroyed-equals-null comparison, Instantiate (deep clone), Destroy, DontDestroyOnLoad and lookups.

namespace UnityEngine
{
	public class Object
	{
		// No field initializers here or in the component bases: AddComponent may create a script without
		// running any constructor (see EngineHost.CreateComponent).
		internal string objName;
		internal bool destroyed;
		internal bool dying;

		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null)
			{
				return false;
			}
			return Compare(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// A destroyed object compares equal to null, as in Unity.
		static bool Compare(Object a, Object b)
		{
			bool aNull = (object)a == null;
			bool bNull = (object)b == null;
			if (aNull && bNull)
			{
				return true;
			}
			if (bNull)
			{
				return a.destroyed;
			}
			if (aNull)
			{
				return b.destroyed;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b)
		{
			return Compare(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !Compare(a, b);
		}

		public static implicit operator bool(Object exists)
		{
			return !Compare(exists, null);
		}

		// ---- destruction ----

		// At the end of the frame.
		public static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.destroyed || obj.dying)
			{
				return;
			}
			EngineHost.ScheduleDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if ((object)target == null)
			{
				return;
			}
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component)
			{
				go = ((Component)target).go;
			}
			if ((object)go == null)
			{
				return;
			}
			if ((object)go.transform.parentT != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.dontDestroyOnLoad = true;
		}

		// ---- lookups ----

		// The first one on an active object of the loaded scenes.
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					if (!c.destroyed && c is T)
					{
						return (T)(Object)c;
					}
				}
			}
			return null;
		}

		// ---- instantiation ----

		// A deep copy of the prefab's hierarchy, placed in the scene (see EngineHost.Clone).
		public static Object Instantiate(Object original)
		{
			return EngineHost.Clone((GameObject)original);
		}
	}
}
