// Stand-in for the Unity engine (not Unity's code): MonoBehaviour, the base of scripts: coroutines and
// delayed calls by method name. The lifecycle calls (Awake, OnEnable, Start, Update ...) come from EngineHost.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Engine bookkeeping; defaults are the right starting values (no initializers, see Object).
		internal bool awoken;
		internal bool enableCalled;
		internal bool started;
		internal bool queued;

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			return Launch(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError(string.Format("Coroutine '{0}' couldn't be started!", methodName));
				return null;
			}
			return Launch((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null), methodName);
		}

		// Runs the routine to its first yield at once; refused on an inactive object, as in Unity.
		Coroutine Launch(IEnumerator routine, string methodName)
		{
			if (destroyed || (object)go == null || go.isAsset || !go.activeInHierarchy)
			{
				Debug.LogError(string.Format("Coroutine couldn't be started because the game object '{0}' is inactive!", name));
				return null;
			}
			return EngineHost.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineHost.StopCoroutines(this, c => c == routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			EngineHost.StopCoroutines(this, c => c.routine == routine);
		}

		public void StopCoroutine(string methodName)
		{
			EngineHost.StopCoroutines(this, c => c.methodName == methodName);
		}

		public void StopAllCoroutines()
		{
			EngineHost.StopCoroutines(this, null);
		}

		// ---- delayed calls by name ----

		public void Invoke(string methodName, float time)
		{
			EngineHost.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			EngineHost.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			EngineHost.CancelInvokes(this, methodName);
		}

		public bool IsInvoking()
		{
			return EngineHost.HasInvoke(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return EngineHost.HasInvoke(this, methodName);
		}
	}
}
