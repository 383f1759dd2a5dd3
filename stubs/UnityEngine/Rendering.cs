// Stand-in for the Unity engine (not Unity's code): the drawing, physics and animation components the scripts
// touch (SpriteRenderer, Material, Collider, BoxCollider, Animator, SortingLayer). They hold the values set
// on them; nothing is drawn, hit-tested or animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class SpriteRenderer : Component
	{
		Material materialValue;

		public bool enabled { get; set; } = true;

		// The renderer's own material, made on first use.
		public Material material
		{
			get
			{
				if ((object)materialValue == null)
				{
					materialValue = new Material();
				}
				return materialValue;
			}
			set { materialValue = value; }
		}

		public int sortingOrder { get; set; }

		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;
	}

	// Keeps the parameters set on it; there are no states or clips, so Play does nothing and no animation
	// events fire (a test calls the method that an event would call).
	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void Play(string stateName)
		{
		}

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public bool GetBool(string name)
		{
			object v;
			return parameters.TryGetValue(name, out v) && v is bool && (bool)v;
		}

		public void SetInteger(string name, int value)
		{
			parameters[name] = value;
		}

		public void SetTrigger(string name)
		{
			parameters[name] = true;
		}

		internal override void AfterClone()
		{
			parameters = new Dictionary<string, object>(parameters);
		}
	}

	public struct SortingLayer
	{
		string layerName;

		// The project's sorting layers: only Unity's "Default" one.
		public static SortingLayer[] layers
		{
			get
			{
				SortingLayer l = new SortingLayer();
				l.layerName = "Default";
				return new[] { l };
			}
		}

		public string name
		{
			get { return layerName; }
		}
	}
}
