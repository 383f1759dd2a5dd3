// Stand-in for the Unity engine (not Unity's code): Transform, the parent/children hierarchy with local
// and world position and scale (rotation is stored but not applied: the code only ever sets identity).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Vector3 localScl = Vector3.one;
		Quaternion localRot = Quaternion.identity;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value); }
		}

		// Keeps the world position and scale, as Unity does.
		public void SetParent(Transform p)
		{
			if ((object)p == (object)parentT)
			{
				return;
			}
			for (Transform t = p; (object)t != null; t = t.parentT)
			{
				if ((object)t == (object)this)
				{
					Debug.LogError("Cannot make a transform the child of itself or of its own children.");
					return;
				}
			}
			Vector3 worldPos = position;
			Vector3 worldScale = lossyScale;
			if ((object)parentT != null)
			{
				parentT.children.Remove(this);
			}
			parentT = p;
			if ((object)p != null)
			{
				p.children.Add(this);
				if (p.go.isAsset && !go.isAsset)
				{
					EngineHost.MakeAsset(go);
				}
			}
			localPos = (object)p == null ? worldPos : p.InverseTransformPoint(worldPos);
			localScl = (object)p == null ? worldScale : Vector3.Divide(worldScale, p.lossyScale);
			EngineHost.UpdateRoot(go);
			EngineHost.SyncTree(go);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index outside the children throws the list's ArgumentOutOfRangeException here.
			// Unity throws its own exception for a child out of bounds.
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		// Path of child names separated by '/', inactive children included.
		public Transform Find(string n)
		{
			if (n == null)
			{
				return null;
			}
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (!child.go.destroyed && child.go.name == part)
					{
						next = child;
						break;
					}
				}
				if ((object)next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 position
		{
			get { return (object)parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		internal Vector3 lossyScale
		{
			get { return (object)parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localPos + Vector3.Scale(localScl, p);
			return (object)parentT == null ? inParent : parentT.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = (object)parentT == null ? p : parentT.InverseTransformPoint(p);
			// Rotation takes no part in TransformPoint or here, unlike Unity, which applies it.
			// Results match Unity's only while every rotation stays identity.
			return Vector3.Divide(inParent - localPos, localScl);
		}
	}
}
