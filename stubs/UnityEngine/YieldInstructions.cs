// Stand-in for the Unity engine (not Unity's code): what a coroutine can wait on (YieldInstruction,
// Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation).
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;

		// What the coroutine waits on now (see EngineHost.Step).
		internal object waitObject;
		internal int waitFrame;
		internal double waitUntil;
		internal Coroutine waiter;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// A scene load (see SceneManager) or an operation that is already over.
	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		internal bool additive;
		internal int loadFrames;

		internal AsyncOperation()
		{
		}

		public bool isDone { get; internal set; }

		public float progress { get; internal set; }

		public bool allowSceneActivation { get; set; } = true;
	}
}
