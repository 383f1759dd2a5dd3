// Stand-in for the Unity engine (not Unity's code): MonoBehaviour, the base of scripts: coroutines and
// delayed calls by method name. The lifecycle calls (Awake, OnEnable, Start, Update ...) come from EngineHost.
using System.Collections;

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
			// Runs the routine to its first yield at once; refused on an inactive object, as in Unity.
			if (destroyed || (object)go == null || go.isAsset || !go.activeInHierarchy)
			{
				Debug.LogError(string.Format("Coroutine couldn't be started because the game object '{0}' is inactive!", name));
				return null;
			}
			return EngineHost.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineHost.StopCoroutines(this, c => c == routine);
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
	}
}
