// Stand-in for the Unity engine (not Unity's code): Component and Behaviour, the parts attached to a
// GameObject, forwarding lookups and messages to it.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		// A clone made by Instantiate gets its own copy of engine-held state here.
		internal virtual void AfterClone()
		{
		}

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return (object)go == null ? null : go.transformC; }
		}

		public override string name
		{
			get { return (object)go == null ? objName : go.name; }
			set
			{
				if ((object)go == null)
				{
					objName = value;
				}
				else
				{
					go.name = value;
				}
			}
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return go.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName)
		{
			go.SendMessage(methodName);
		}
	}

	public class Behaviour : Component
	{
		// Stored inverted so that a script made without its constructor starts enabled.
		internal bool disabledFlag;

		public bool enabled
		{
			get { return !disabledFlag; }
			set
			{
				if (disabledFlag == !value)
				{
					return;
				}
				disabledFlag = !value;
				MonoBehaviour mb = this as MonoBehaviour;
				if ((object)mb != null)
				{
					EngineHost.Sync(mb);
				}
			}
		}
	}
}
