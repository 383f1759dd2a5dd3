// Stand-in for the Unity engine (not Unity's code): what a coroutine can wait on (YieldInstruction,
// Coroutine, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation).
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
		internal string methodName;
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
		public WaitForEndOfFrame()
		{
		}
	}

	// Waits while keepWaiting is true, checked once per frame.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	// A scene load (see SceneManager) or an operation that is already over.
	public class AsyncOperation : YieldInstruction
	{
		internal float progressValue;
		internal bool doneFlag;
		internal bool allowActivation = true;
		internal string sceneName;
		internal bool additive;
		internal int loadFrames;

		internal AsyncOperation()
		{
		}

		public bool isDone
		{
			get { return doneFlag; }
		}

		public float progress
		{
			get { return progressValue; }
		}

		public bool allowSceneActivation
		{
			get { return allowActivation; }
			set { allowActivation = value; }
		}
	}
}
