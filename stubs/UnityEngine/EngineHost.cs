// Stand-in for the Unity engine (not Unity's code): EngineHost, what the Unity player does around the scripts
// (the frame loop with simulated time, lifecycle calls, coroutines, delayed calls, scene loading, settings).
// Not a Unity API: tests and the example drive it.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		// ---- settings ----

		public static float FrameTime = 0.05f;

		static string dataPath;
		static string resourcesPath;

		// Folder of the PlayerPrefs file; persistentDataPath and temporaryCachePath are under it.
		public static string DataPath
		{
			get
			{
				if (dataPath == null)
				{
					string env = Environment.GetEnvironmentVariable("SECURITY_DATA_PATH");
					dataPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(Path.GetTempPath(), "security-data-" + Guid.NewGuid().ToString("N"));
					Directory.CreateDirectory(dataPath);
				}
				return dataPath;
			}
			set
			{
				dataPath = value;
				PlayerPrefs.Unload();
			}
		}

		// Folder that Resources.Load reads.
		public static string ResourcesPath
		{
			get
			{
				if (resourcesPath == null)
				{
					string env = Environment.GetEnvironmentVariable("SECURITY_RESOURCES");
					resourcesPath = !string.IsNullOrEmpty(env) ? env : FindResourcesFolder();
				}
				return resourcesPath;
			}
			set { resourcesPath = value; }
		}

		public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static bool LogToConsole { get; set; }

		// Scene name -> builds what the scene holds (called when the scene becomes active).
		public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();

		// Resources path -> fills a prefab placeholder when it is first loaded.
		public static readonly Dictionary<string, Action<GameObject>> PrefabBuilders = new Dictionary<string, Action<GameObject>>();

		// What Application.OpenURL was asked to open, oldest first.
		public static readonly List<string> OpenedUrls = new List<string>();

		// ---- state ----

		internal static double time;
		static int frameCount;
		static bool inFrame;
		internal static string activeScene = "";

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static List<Coroutine> endOfFrame = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static long invokeSeq;
		static readonly List<AsyncOperation> sceneOps = new List<AsyncOperation>();
		static readonly List<Object> destroyQueue = new List<Object>();

		static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
		static readonly object signal = new object();
		static int pendingWork;
		static int generation;

		static int deferDepth;
		static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static int assetDepth;

		const double Epsilon = 1e-6;
		const int WorkWaitMs = 5;

		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string name;
			public MethodInfo method;
			public double due;
			public float rate;
			public long seq;
			public int frame;
		}

		// ---- the loop ----

		// One frame: scene loading, Start for new behaviours, posted actions, Update, Invokes, coroutines,
		// LateUpdate, end-of-frame waits, Destroy, then time advances by FrameTime.
		public static void Frame()
		{
			inFrame = true;
			try
			{
				RunFrame();
			}
			finally
			{
				inFrame = false;
			}
			time += FrameTime;
			frameCount++;
		}

		// The frame a wait starts in: between frames, the one that just ended, so the next frame counts.
		static int Stamp
		{
			get { return inFrame ? frameCount : frameCount - 1; }
		}

		static void RunFrame()
		{
			WaitForWork();

			SceneStep();

			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.started && mb.enableCalled && Runs(mb))
				{
					mb.started = true;
					object result = Call(mb, Script(mb).Start, null);
					IEnumerator routine = result as IEnumerator;
					if (routine != null && Runs(mb) && mb.go.activeInHierarchy)
					{
						StartCoroutine(mb, routine);
					}
				}
			}

			// Plug-ins hand back their answers in the Update phase, after Start of what was shown.
			int count = posted.Count;
			for (int i = 0; i < count; i++)
			{
				Action action;
				if (!posted.TryDequeue(out action))
				{
					break;
				}
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}

			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && mb.enableCalled && Runs(mb))
				{
					Call(mb, Script(mb).Update, null);
				}
			}

			RunInvokes();
			RunCoroutines();

			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && mb.enableCalled && Runs(mb))
				{
					Call(mb, Script(mb).LateUpdate, null);
				}
			}

			List<Coroutine> ending = endOfFrame;
			endOfFrame = new List<Coroutine>();
			foreach (Coroutine c in ending)
			{
				if (!c.done && c.waitObject is WaitForEndOfFrame)
				{
					Step(c);
				}
			}

			RunDestroyQueue();
			behaviours.RemoveAll(mb => mb.destroyed);
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Frame();
			}
		}

		// Frames until done() is true; false when maxFrames pass first.
		public static bool RunUntil(Func<bool> done, int maxFrames = 20000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done())
				{
					return true;
				}
				Frame();
			}
			return done();
		}

		// Thread-safe: the action runs on the loop at the next frame.
		public static void Post(Action action)
		{
			posted.Enqueue(action);
			lock (signal)
			{
				Monitor.PulseAll(signal);
			}
		}

		public static void BeginWork()
		{
			Interlocked.Increment(ref pendingWork);
		}

		public static void EndWork()
		{
			while (true)
			{
				int current = Volatile.Read(ref pendingWork);
				if (current <= 0 || Interlocked.CompareExchange(ref pendingWork, current - 1, current) == current)
				{
					break;
				}
			}
			lock (signal)
			{
				Monitor.PulseAll(signal);
			}
		}

		// Work begun before the last Reset is no longer counted.
		internal static void EndWork(int workGeneration)
		{
			if (workGeneration == Volatile.Read(ref generation))
			{
				EndWork();
			}
		}

		internal static int Generation
		{
			get { return Volatile.Read(ref generation); }
		}

		// While background work is pending and nothing has been posted, wait a little for it, so that
		// simulated time does not race ahead of the work.
		static void WaitForWork()
		{
			if (Volatile.Read(ref pendingWork) <= 0 || !posted.IsEmpty)
			{
				return;
			}
			lock (signal)
			{
				if (Volatile.Read(ref pendingWork) > 0 && posted.IsEmpty)
				{
					Monitor.Wait(signal, WorkWaitMs);
				}
			}
		}

		// Destroys every object and empties the scene (name ""), time 0, frame 0, no posted actions,
		// coroutines, delayed calls or scene loads; the builders, loaded assets and BestHTTP's cookie jar
		// are cleared, HTTP answers still on their way are dropped, and PlayerPrefs are reloaded.
		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray())
			{
				DestroyNow(root);
			}
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			endOfFrame.Clear();
			invokes.Clear();
			sceneOps.Clear();
			destroyQueue.Clear();
			Action ignored;
			while (posted.TryDequeue(out ignored))
			{
			}
			Interlocked.Increment(ref generation);
			Volatile.Write(ref pendingWork, 0);
			deferDepth = 0;
			deferred.Clear();
			assetDepth = 0;
			time = 0;
			frameCount = 0;
			inFrame = false;
			activeScene = "";
			SceneBuilders.Clear();
			PrefabBuilders.Clear();
			OpenedUrls.Clear();
			Resources.ClearCache();
			BestHTTP.HTTPManager.ClearCookies();
			Application.ResetSettings();
			Screen.ResetSettings();
			Time.fixedDeltaTime = 0.02f;
			PlayerPrefs.Unload();
			PlayerPrefs.Load();
		}

		// Not a Unity call: the device pauses or resumes the app (OnApplicationPause on active scripts).
		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.awoken && Runs(mb) && mb.go.activeInHierarchy)
				{
					Call(mb, Script(mb).OnApplicationPause, new object[] { paused });
				}
			}
		}

		// Not a Unity call: the app gains or loses focus (OnApplicationFocus on active scripts).
		public static void SendApplicationFocus(bool focused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.awoken && Runs(mb) && mb.go.activeInHierarchy)
				{
					Call(mb, Script(mb).OnApplicationFocus, new object[] { focused });
				}
			}
		}

		// ---- scene contents ----

		internal static bool BuildingAsset
		{
			get { return assetDepth > 0; }
		}

		internal static void BeginAsset()
		{
			assetDepth++;
		}

		internal static void EndAsset()
		{
			assetDepth--;
		}

		internal static void RegisterGameObject(GameObject go)
		{
			if (!go.isAsset)
			{
				roots.Add(go);
			}
		}

		internal static void UpdateRoot(GameObject go)
		{
			bool isRoot = !go.isAsset && !go.destroyed && (object)go.transformC.parentT == null;
			bool listed = roots.Contains(go);
			if (isRoot && !listed)
			{
				roots.Add(go);
			}
			else if (!isRoot && listed)
			{
				roots.Remove(go);
			}
		}

		internal static void MakeAsset(GameObject go)
		{
			foreach (GameObject g in go.Subtree(true))
			{
				g.isAsset = true;
				roots.Remove(g);
			}
		}

		// Every object of the loaded scenes, depth first, inactive ones included.
		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject root in roots.ToArray())
			{
				if (!root.destroyed)
				{
					result.AddRange(root.Subtree(true));
				}
			}
			return result;
		}

		// AddComponent: the parameterless constructor (any visibility) when there is one; otherwise the
		// object is made without a constructor, as the engine does for a script that has none.
		internal static Component CreateComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				throw new ArgumentException("AddComponent: cannot add a component of type " + type);
			}
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null)
			{
				return (Component)Activator.CreateInstance(type, true);
			}
			return (Component)RuntimeHelpers.GetUninitializedObject(type);
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && (object)mb.go != null && !mb.go.isAsset;
		}

		internal static void RegisterBehaviour(MonoBehaviour mb)
		{
			if (!mb.go.isAsset)
			{
				behaviours.Add(mb);
			}
			Sync(mb);
		}

		// Brings a script's callbacks in line with its state: Awake the first time its object is active,
		// OnEnable/OnDisable as "active and enabled" changes; an inactive object's coroutines stop.
		internal static void Sync(MonoBehaviour mb)
		{
			if (!Runs(mb) || mb.dying)
			{
				return;
			}
			if (deferDepth > 0)
			{
				if (!mb.queued)
				{
					mb.queued = true;
					deferred.Add(mb);
				}
				return;
			}
			bool active = mb.go.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, Script(mb).Awake, null);
				if (!Runs(mb) || mb.dying)
				{
					return;
				}
				active = mb.go.activeInHierarchy;
			}
			bool shouldBeEnabled = active && !mb.disabledFlag;
			if (shouldBeEnabled && !mb.enableCalled)
			{
				mb.enableCalled = true;
				Call(mb, Script(mb).OnEnable, null);
			}
			else if (!shouldBeEnabled && mb.enableCalled)
			{
				mb.enableCalled = false;
				Call(mb, Script(mb).OnDisable, null);
			}
			if (!mb.go.activeInHierarchy)
			{
				StopCoroutines(mb, null);
			}
		}

		internal static void SyncTree(GameObject go)
		{
			foreach (GameObject g in go.Subtree(true))
			{
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null)
					{
						Sync(mb);
					}
				}
			}
		}

		// While objects are being built as a batch (a scene, a clone), Awake/OnEnable wait until the
		// batch is complete, so they see the references that the builder set.
		internal static void BeginBatch()
		{
			deferDepth++;
		}

		internal static void EndBatch()
		{
			deferDepth--;
			if (deferDepth > 0)
			{
				return;
			}
			while (deferred.Count > 0)
			{
				MonoBehaviour[] batch = deferred.ToArray();
				deferred.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					mb.queued = false;
				}
				foreach (MonoBehaviour mb in batch)
				{
					Sync(mb);
				}
			}
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj)
		{
			destroyQueue.Add(obj);
		}

		// What is destroyed while destroying (OnDestroy calling Destroy) goes in the same frame.
		static void RunDestroyQueue()
		{
			for (int pass = 0; pass < 10 && destroyQueue.Count > 0; pass++)
			{
				Object[] due = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object obj in due)
				{
					DestroyNow(obj);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed || obj.dying)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				DestroyGameObject(go);
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component. Destroy the GameObject instead.");
				return;
			}
			Component c = obj as Component;
			if ((object)c != null)
			{
				c.dying = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null)
				{
					Retire(mb);
					if (mb.awoken && Runs(mb))
					{
						Call(mb, Script(mb).OnDestroy, null);
					}
				}
				c.destroyed = true;
				if ((object)c.go != null)
				{
					c.go.components.Remove(c);
				}
				return;
			}
			obj.destroyed = true;
		}

		// Stops what runs on the script and calls OnDisable if it was enabled.
		static void Retire(MonoBehaviour mb)
		{
			StopCoroutines(mb, null);
			CancelInvokes(mb, null);
			if (mb.enableCalled && Runs(mb))
			{
				mb.enableCalled = false;
				Call(mb, Script(mb).OnDisable, null);
			}
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = go.Subtree(true);
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject g in all)
			{
				g.dying = true;
				foreach (Component c in g.components)
				{
					c.dying = true;
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null && !mb.destroyed)
					{
						scripts.Add(mb);
					}
				}
			}
			foreach (MonoBehaviour mb in scripts)
			{
				Retire(mb);
			}
			foreach (MonoBehaviour mb in scripts)
			{
				if (mb.awoken && Runs(mb))
				{
					Call(mb, Script(mb).OnDestroy, null);
				}
			}
			Transform parent = go.transformC.parentT;
			if ((object)parent != null)
			{
				parent.children.Remove(go.transformC);
				go.transformC.parentT = null;
			}
			foreach (GameObject g in all)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
				{
					c.destroyed = true;
				}
			}
			roots.Remove(go);
		}

		// ---- Instantiate ----

		// The clone's root goes in the scene at the original's world position; its scripts get Awake and
		// OnEnable once the whole copy is made (if active), Start at the next frame.
		// Only prefabs (GameObjects) are instantiated.
		internal static GameObject Clone(GameObject source)
		{
			if ((object)source == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> originals = new List<Component>();
			BeginBatch();
			try
			{
				GameObject clone = CloneTree(source, map, originals);
				clone.objName = source.objName + "(Clone)";
				clone.transformC.localPosition = source.transformC.position;
				foreach (Component c in originals)
				{
					Component copy = (Component)map[c];
					CopyFields(c, copy, map);
					copy.AfterClone();
				}
				foreach (Component c in originals)
				{
					MonoBehaviour mb = map[c] as MonoBehaviour;
					if ((object)mb != null)
					{
						RegisterBehaviour(mb);
					}
				}
			}
			finally
			{
				EndBatch();
			}
			return (GameObject)map[source];
		}

		// Each component of the copy is a new one, made as AddComponent makes it (its field initializers run).
		static GameObject CloneTree(GameObject source, Dictionary<object, Object> map, List<Component> originals)
		{
			GameObject go = new GameObject(source.objName);
			go.tagValue = source.tagValue;
			go.activeSelfFlag = source.activeSelfFlag;
			go.transformC.localPosition = source.transformC.localPosition;
			go.transformC.localScale = source.transformC.localScale;
			go.transformC.localRotation = source.transformC.localRotation;
			map[source] = go;
			map[source.transformC] = go.transformC;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component copy = CreateComponent(c.GetType());
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
				originals.Add(c);
			}
			foreach (Transform child in source.transformC.children)
			{
				if (child.go.destroyed)
				{
					continue;
				}
				GameObject childClone = CloneTree(child.go, map, originals);
				childClone.transformC.parentT = go.transformC;
				go.transformC.children.Add(childClone.transformC);
				roots.Remove(childClone);
			}
			return go;
		}

		// As Unity deserializes a copy: a script's serialized fields (public or [SerializeField], of a type
		// that Unity serializes) are copied, lists, arrays and [Serializable] objects as new ones; the
		// engine's and plug-ins' own components (the stand-ins) keep all their state. References into the
		// cloned hierarchy point at the clones. Deeper engine-held state is left to the component (AfterClone).
		static void CopyFields(Component source, Component copy, Dictionary<object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
			{
				if (t == typeof(Component) || t == typeof(MonoBehaviour))
				{
					continue;
				}
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine)
					{
						f.SetValue(copy, RemapValue(f.GetValue(source), map));
					}
					else if (Serialized(f))
					{
						f.SetValue(copy, CopyValue(f.GetValue(source), map));
					}
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
				&& Serializable(f.FieldType, true);
		}

		// Plain values, engine objects, the stand-ins' types, [Serializable] classes and structs of the
		// game, and (not nested) arrays and lists of them.
		static bool Serializable(Type t, bool collection)
		{
			if (t.IsArray)
			{
				return collection && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
			}
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly)
			{
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return collection && Serializable(t.GetGenericArguments()[0], false);
			}
			return t.IsSerializable && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
		}

		static object CopyValue(object value, Dictionary<object, Object> map)
		{
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				}
				return copy;
			}
			Type type = value == null ? null : value.GetType();
			if (type == null || value is Object || value is string || type.IsPrimitive || type.IsEnum || type.Assembly == typeof(Object).Assembly)
			{
				return Mapped(value, map);
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type, value);
				for (int i = 0; i < copy.Count; i++)
				{
					copy[i] = CopyValue(copy[i], map);
				}
				return copy;
			}
			object result = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (Serialized(f))
					{
						f.SetValue(result, CopyValue(f.GetValue(value), map));
					}
				}
			}
			return result;
		}

		static object RemapValue(object value, Dictionary<object, Object> map)
		{
			if (value is Object)
			{
				return Mapped(value, map);
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (copy.Rank == 1 && CanHoldObject(array.GetType().GetElementType()))
				{
					for (int i = 0; i < copy.Length; i++)
					{
						copy.SetValue(Mapped(copy.GetValue(i), map), i);
					}
				}
				return copy;
			}
			Type type = value == null ? null : value.GetType();
			if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type, value);
				if (CanHoldObject(type.GetGenericArguments()[0]))
				{
					for (int i = 0; i < copy.Count; i++)
					{
						copy[i] = Mapped(copy[i], map);
					}
				}
				return copy;
			}
			return value;
		}

		// The clone of an object of the cloned hierarchy; anything else as it is.
		static object Mapped(object value, Dictionary<object, Object> map)
		{
			Object m;
			return value != null && map.TryGetValue(value, out m) ? m : value;
		}

		static bool CanHoldObject(Type t)
		{
			return t == typeof(object) || t.IsInterface || typeof(Object).IsAssignableFrom(t);
		}

		// ---- scenes ----

		internal static AsyncOperation QueueSceneLoad(string sceneName, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			op.sceneName = sceneName;
			op.additive = additive;
			sceneOps.Add(op);
			return op;
		}

		// The first queued load climbs to 0.9 over three frames and waits there until its activation
		// is allowed; later loads wait behind it.
		static void SceneStep()
		{
			if (sceneOps.Count == 0)
			{
				return;
			}
			AsyncOperation op = sceneOps[0];
			if (op.loadFrames < 3)
			{
				op.loadFrames++;
				op.progress = Math.Min(0.9f, 0.3f * op.loadFrames);
			}
			if (op.loadFrames >= 3 && op.allowSceneActivation)
			{
				sceneOps.RemoveAt(0);
				ActivateScene(op);
			}
		}

		static void ActivateScene(AsyncOperation op)
		{
			try
			{
				if (!op.additive)
				{
					activeScene = op.sceneName;
					foreach (GameObject root in roots.ToArray())
					{
						if (!root.dontDestroyOnLoad)
						{
							DestroyNow(root);
						}
					}
				}
				Action builder;
				if (op.sceneName != null && SceneBuilders.TryGetValue(op.sceneName, out builder) && builder != null)
				{
					BeginBatch();
					try
					{
						builder();
					}
					finally
					{
						EndBatch();
					}
				}
			}
			finally
			{
				op.progress = 1f;
				op.isDone = true;
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			coroutines.Add(c);
			Step(c);
			return c;
		}

		// Runs the coroutine to its next yield and records what it waits on.
		static void Step(Coroutine c)
		{
			if (c.done)
			{
				return;
			}
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Finish(c);
				return;
			}
			if (c.done)
			{
				return;
			}
			if (!more)
			{
				Finish(c);
				return;
			}
			object y = c.routine.Current;
			c.waitObject = y;
			c.waitFrame = Stamp;
			if (y is WaitForSeconds)
			{
				c.waitUntil = time + ((WaitForSeconds)y).seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				endOfFrame.Add(c);
			}
			else if (y is Coroutine)
			{
				Coroutine child = (Coroutine)y;
				if (!child.done)
				{
					child.waiter = c;
				}
			}
			else if (y is IEnumerator)
			{
				Coroutine child = StartCoroutine(c.owner, (IEnumerator)y);
				c.waitObject = child;
				if (!child.done)
				{
					child.waiter = c;
				}
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			Coroutine waiter = c.waiter;
			c.waiter = null;
			if (waiter != null && !waiter.done && ReferenceEquals(waiter.waitObject, c))
			{
				Step(waiter);
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.waitFrame >= frameCount)
			{
				return false;
			}
			object w = c.waitObject;
			if (w is WaitForSeconds)
			{
				return time + Epsilon >= c.waitUntil;
			}
			if (w is WaitForEndOfFrame)
			{
				return false;
			}
			if (w is Coroutine)
			{
				return ((Coroutine)w).done;
			}
			if (w is AsyncOperation)
			{
				return ((AsyncOperation)w).isDone;
			}
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && Ready(c))
				{
					Step(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || !ReferenceEquals(c.owner, owner) || (match != null && !match(c)))
				{
					continue;
				}
				c.done = true;
				Coroutine waiter = c.waiter;
				c.waiter = null;
				if (waiter != null && !waiter.done)
				{
					// The waiting coroutine goes on at the next frame.
					waiter.waitObject = null;
					waiter.waitFrame = Stamp;
				}
			}
		}

		// ---- delayed calls ----

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay, float repeatRate)
		{
			if (owner.destroyed)
			{
				return;
			}
			MethodInfo m = FindMethod(owner.GetType(), methodName, 0);
			if (m == null)
			{
				Debug.LogError(string.Format("Trying to Invoke method: {0}.{1} couldn't be called.", owner.GetType().Name, methodName));
				return;
			}
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.name = methodName;
			e.method = m;
			e.due = time + Math.Max(0f, delay);
			e.rate = repeatRate;
			e.seq = ++invokeSeq;
			e.frame = Stamp;
			invokes.Add(e);
		}

		internal static void CancelInvokes(MonoBehaviour owner, string methodName)
		{
			invokes.RemoveAll(e => ReferenceEquals(e.owner, owner) && (methodName == null || e.name == methodName));
		}

		// Due calls run in time order; they also run on disabled scripts and inactive objects, as in Unity.
		static void RunInvokes()
		{
			List<InvokeEntry> due = invokes.FindAll(e => e.frame < frameCount && time + Epsilon >= e.due);
			due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
			foreach (InvokeEntry e in due)
			{
				if (!invokes.Contains(e))
				{
					continue;
				}
				if (!Runs(e.owner))
				{
					invokes.Remove(e);
					continue;
				}
				if (e.rate > 0f)
				{
					e.due += e.rate;
					e.frame = frameCount;
				}
				else
				{
					invokes.Remove(e);
				}
				Call(e.owner, e.method, null);
			}
		}

		// ---- calling script methods ----

		sealed class ScriptInfo
		{
			public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationFocus;
		}

		static readonly Dictionary<Type, ScriptInfo> scripts = new Dictionary<Type, ScriptInfo>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static ScriptInfo Script(MonoBehaviour mb)
		{
			Type type = mb.GetType();
			ScriptInfo info;
			if (!scripts.TryGetValue(type, out info))
			{
				info = new ScriptInfo();
				info.Awake = FindMethod(type, "Awake", 0);
				info.OnEnable = FindMethod(type, "OnEnable", 0);
				info.Start = FindMethod(type, "Start", 0);
				info.Update = FindMethod(type, "Update", 0);
				info.LateUpdate = FindMethod(type, "LateUpdate", 0);
				info.OnDisable = FindMethod(type, "OnDisable", 0);
				info.OnDestroy = FindMethod(type, "OnDestroy", 0);
				info.OnApplicationPause = FindMethod(type, "OnApplicationPause", 1);
				info.OnApplicationFocus = FindMethod(type, "OnApplicationFocus", 1);
				scripts[type] = info;
			}
			return info;
		}

		// The most-derived method of that name and parameter count, private ones included.
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			string key = type.AssemblyQualifiedName + "|" + name + "|" + parameterCount;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount)
					{
						found = m;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			methods[key] = found;
			return found;
		}

		static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			if (m == null)
			{
				return null;
			}
			try
			{
				return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		// SendMessage on one object: every script on it with a method of that name gets the call
		// (disabled ones too). Returns whether any did.
		internal static bool Deliver(GameObject go, string methodName, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed)
				{
					continue;
				}
				MethodInfo withValue = FindMethod(mb.GetType(), methodName, 1);
				MethodInfo without = FindMethod(mb.GetType(), methodName, 0);
				if (hasValue && withValue != null && Accepts(withValue.GetParameters()[0].ParameterType, value))
				{
					received = true;
					Call(mb, withValue, new object[] { value });
				}
				else if (without != null)
				{
					received = true;
					Call(mb, without, null);
				}
				else if (withValue != null)
				{
					received = true;
					Debug.LogError(string.Format("Failed to call function {0} of class {1}: the argument does not fit.", methodName, mb.GetType().Name));
				}
			}
			return received;
		}

		static bool Accepts(Type parameterType, object value)
		{
			if (value == null)
			{
				return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
			}
			return parameterType.IsInstanceOfType(value);
		}

		static string FindResourcesFolder()
		{
			DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (dir != null)
			{
				string candidate = Path.Combine(dir.FullName, "src", "Resources");
				if (Directory.Exists(candidate))
				{
					return candidate;
				}
				dir = dir.Parent;
			}
			return null;
		}
	}
}
