// Stand-in for the Unity player itself: the members Unity does not have but the host needs. It runs
// frames, holds the scene's objects, the prefabs and levels the host registers, the input device the
// host feeds, the screen record of the last GUI pass, and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the scene one frame per Step: the script passes and other ticks, then the GUI pass,
	/// then EndOfFrame, which carries out due destroys, a pending level load and objects arriving
	/// from peers. Every object is kept in objects, and SceneObjects and LiveBehaviours filter it
	/// afresh for each pass. Messages are found by name through Pick and its cached method lists,
	/// exceptions a script throws are caught and written to the log, and an IEnumerator a message
	/// returns is run as a coroutine on a Routine's stack.
	/// </summary>
	public static class Host
	{
		// The device: buttons and keys held, axes set, GUI clicks, typed text, slider values.
		public static HashSet<string> held = new HashSet<string>();
		public static Dictionary<string, float> axisValues = new Dictionary<string, float>();
		public static List<string> clicks = new List<string>();
		public static string typed;
		public static Dictionary<int, float> sliders = new Dictionary<int, float>();
		public static List<string> lastScreen = new List<string>();
		public static List<KeyValuePair<KeyCode, bool>> keyEventsThisFrame = new List<KeyValuePair<KeyCode, bool>>();
		public static Vector3 mousePosition = new Vector3(640f, 360f, 0f);

		// Assets and levels the host registers, the log, and where PlayerPrefs are kept.
		public static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		public static List<string> levels = new List<string>();
		public static Dictionary<string, Action> levelBuilders = new Dictionary<string, Action>();
		public static List<string> log = new List<string>();
		public static bool echo = true;
		public static string prefsPath = "PlayerPrefs.txt";
		// Called after every frame (the start prints what the game's console gained).
		public static Action frameDone;
		// While true, new GameObjects are prefabs: inactive templates, not in the scene.
		public static bool buildingPrefabs;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Routine> coroutines = new List<Routine>();
		internal static int pendingLevel = -1;
		internal static List<GameObject> arriving = new List<GameObject>();
		internal static double clock;

		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double time;
			public float repeat;

			public Invocation(MonoBehaviour target, string method, double time, float repeat)
			{
				this.target = target;
				this.method = method;
				this.time = time;
				this.repeat = repeat;
			}
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public string method;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public int waitFrame;
			public double waitUntil;
			public Routine waitFor;
			public bool done;
		}

		public static void Log(string line)
		{
			log.Add(line);
			if (echo) Console.WriteLine(line);
		}

		public static void Press(string name)
		{
			held.Add(name);
		}

		public static void Release(string name)
		{
			held.Remove(name);
		}

		public static void Register(string path, Object asset)
		{
			resources[path] = asset;
		}

		public static void AddLevel(string name, Action build)
		{
			if (!levels.Contains(name)) levels.Add(name);
			levelBuilders[name] = build;
		}

		// Makes a prefab: the template is built by `build` and is never in the scene.
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			bool was = buildingPrefabs;
			buildingPrefabs = true;
			GameObject go = new GameObject(name);
			try
			{
				build(go);
			}
			finally
			{
				buildingPrefabs = was;
			}
			return go;
		}

		// Builds scene objects as the level file would hold them: every field is set before any Awake.
		public static void Scene(Action build)
		{
			int first = objects.Count;
			bool was = buildingPrefabs;
			buildingPrefabs = true;
			try
			{
				build();
			}
			finally
			{
				buildingPrefabs = was;
			}
			List<GameObject> made = objects.GetRange(first, objects.Count - first);
			foreach (GameObject go in made) go.isPrefab = false;
			foreach (GameObject go in made)
				if (go.transform.parent == null) Activate(go);
		}

		// Makes a new object one that another peer instantiated: its network views get IDs that
		// peer allocated, and it arrives (wakes) at the end of the frame, after a level that is
		// loading has loaded, as a network instantiation would.
		public static void Peer(GameObject go, int player)
		{
			foreach (Component view in go.GetComponentsInChildren(typeof(NetworkView), true))
				((NetworkView)view).viewID = Network.PeerViewID(player);
			go.SetActive(false);
			arriving.Add(go);
		}

		// Forgets the scene, the assets, the device and the clock (a test starts afresh).
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			destroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			arriving.Clear();
			resources.Clear();
			levels.Clear();
			levelBuilders.Clear();
			held.Clear();
			axisValues.Clear();
			clicks.Clear();
			sliders.Clear();
			lastScreen.Clear();
			keyEventsThisFrame.Clear();
			log.Clear();
			typed = null;
			pendingLevel = -1;
			clock = 0;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Application.loadedLevel = -1;
			Input.Reset();
			Network.Reset();
			PlayerPrefs.Reload();
		}

		public static void Run(float seconds)
		{
			double end = clock + seconds;
			int frames = 0;
			while (clock < end - 1e-6 && frames++ < 100000) Step();
		}

		public static void Step()
		{
			// Each Step is one frame that holds exactly one FixedUpdate, and deltaTime is always
			// fixedDeltaTime times timeScale; Unity runs a varying number of FixedUpdates per
			// frame and takes deltaTime from real time. With the values Reset sets, a frame is
			// 0.02 seconds, so Run(1) steps 50 frames.
			float dt = Time.fixedDeltaTime * Time.timeScale;
			clock += dt;
			Time.frameCount++;
			Time.deltaTime = dt;
			StartPass();
			Each("FixedUpdate");
			Physics.HostStep(dt);
			Input.HostFrame();
			StartPass();
			Each("Update");
			RunInvokes();
			RunCoroutines();
			Each("LateUpdate");
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components.ToArray())
					if (c is ParticleEmitter && go.activeInHierarchy) ((ParticleEmitter)c).HostTick(dt);
					else if (c is Animation && go.activeInHierarchy) ((Animation)c).HostTick(dt);
			GUI.HostBeginPass();
			Each("OnGUI");
			GUI.HostEndPass();
			EndOfFrame();
			if (frameDone != null) frameDone();
		}

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
				if (!go.isPrefab && !go.destroyed) list.Add(go);
			return list;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		static void StartPass()
		{
			foreach (MonoBehaviour b in LiveBehaviours())
				if (b.enabled && !b.started && b.awoken && !b.destroyed)
				{
					b.started = true;
					Call(b, "Start");
				}
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour b in LiveBehaviours())
				if (b.enabled && b.started && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, method);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.target.destroyed)
				{
					invokes.Remove(i);
					continue;
				}
				if (i.time > clock + 1e-6 || !i.target.gameObject.activeInHierarchy || !invokes.Contains(i)) continue;
				if (i.repeat < 0) invokes.Remove(i);
				else i.time += Math.Max(i.repeat, 0.0001f);
				Call(i.target, i.method);
			}
		}

		static void RunCoroutines()
		{
			foreach (Routine r in coroutines.ToArray())
			{
				if (r.done || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
				{
					r.done = true;
					coroutines.Remove(r);
					continue;
				}
				if (Time.frameCount < r.waitFrame || clock < r.waitUntil - 1e-6 || (r.waitFor != null && !r.waitFor.done)) continue;
				r.waitFor = null;
				Advance(r);
				if (r.done) coroutines.Remove(r);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine();
			r.owner = owner;
			r.method = routine.GetType().Name;
			int cut = r.method.IndexOf('>');
			if (r.method.StartsWith("<") && cut > 0) r.method = r.method.Substring(1, cut - 1);
			r.stack.Push(routine);
			Advance(r);
			if (!r.done) coroutines.Add(r);
			return new Coroutine(r);
		}

		static void Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					more = false;
					r.stack.Clear();
					break;
				}
				if (!more)
				{
					r.stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is WaitForSeconds)
				{
					r.waitUntil = clock + ((WaitForSeconds)yielded).seconds;
					r.waitFrame = 0;
					return;
				}
				if (yielded is Coroutine)
				{
					r.waitFor = ((Coroutine)yielded).routine;
					r.waitFrame = Time.frameCount + 1;
					return;
				}
				if (yielded is IEnumerator)
				{
					r.stack.Push((IEnumerator)yielded);
					continue;
				}
				r.waitFrame = Time.frameCount + 1;
				r.waitUntil = 0;
				return;
			}
			r.done = true;
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= clock + 1e-6)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				foreach (GameObject go in SceneObjects())
					if (go.transform.parent == null && !go.transform.root.gameObject.keepOnLoad) DestroyNow(go);
				Application.loadedLevel = level;
				Action build;
				if (levelBuilders.TryGetValue(levels[level], out build)) Scene(build);
				SendToAll("OnLevelWasLoaded", level);
			}
			GameObject[] arrived = arriving.ToArray();
			arriving.Clear();
			foreach (GameObject go in arrived)
				if (go != null) go.SetActive(true);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				// Every script is disabled while its siblings are still there, then they go.
				foreach (Component c in go.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.onEnableRan)
					{
						b.onEnableRan = false;
						Call(b, "OnDisable");
					}
				}
				foreach (Component c in go.components.ToArray())
					if (!(c is Transform)) DestroyNow(c);
				go.destroyed = true;
				go.transform.destroyed = true;
				go.transform.SetParentLocal(null);
				objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				Behaviour b = comp as Behaviour;
				if (b != null && b.onEnableRan)
				{
					b.onEnableRan = false;
					Call(b, "OnDisable");
				}
				if (b != null && b.awoken) Call(b, "OnDestroy");
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				invokes.RemoveAll(i => i.target == (object)comp);
				foreach (Routine r in coroutines)
					if (r.owner == (object)comp) r.done = true;
				return;
			}
			obj.destroyed = true;
		}

		// Awake, then OnEnable, once the component's object is active in the scene.
		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.destroyed || !c.gameObject.activeInHierarchy) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.onEnableRan && !b.destroyed && c.gameObject.activeInHierarchy)
			{
				b.onEnableRan = true;
				Call(b, "OnEnable");
			}
		}

		internal static void Activate(GameObject root)
		{
			List<Component> all = new List<Component>();
			Collect(root, all);
			foreach (Component c in all) Wake(c);
		}

		static void Collect(GameObject go, List<Component> all)
		{
			all.AddRange(go.components);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, all);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			ActiveChanged(go, was, true);
		}

		internal static void ActiveChanged(GameObject go, bool was, bool recurse)
		{
			bool now = go.activeInHierarchy;
			if (now && !was)
				foreach (Component c in go.components.ToArray()) Wake(c);
			if (was && !now)
			{
				foreach (Component c in go.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.onEnableRan)
					{
						b.onEnableRan = false;
						Call(b, "OnDisable");
					}
				}
				foreach (Routine r in coroutines)
					if (r.owner.gameObject == go) r.done = true;
			}
			if (recurse)
				foreach (Transform child in go.transform.children.ToArray())
					ActiveChanged(child.gameObject, was && child.gameObject.selfActive, true);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Wake(b);
			else if (b.onEnableRan)
			{
				b.onEnableRan = false;
				Call(b, "OnDisable");
			}
		}

		// Messages: the method by name on every script of the object, the overload picked by the argument.
		internal static bool Deliver(GameObject go, string method, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = Pick(c.GetType(), method, value, true);
				if (m == null) continue;
				any = true;
				Invoke((MonoBehaviour)c, m, m.GetParameters().Length == 0 ? new object[0] : new object[] { value });
			}
			return any;
		}

		// Calls `method` on every script in the scene (network messages and the like).
		public static void SendToAll(string method, object arg)
		{
			foreach (MonoBehaviour b in LiveBehaviours())
			{
				if (b.destroyed) continue;
				MethodInfo m = Pick(b.GetType(), method, arg, true);
				if (m != null) Invoke(b, m, m.GetParameters().Length == 0 ? new object[0] : new object[] { arg });
			}
		}

		internal static object CallForResult(MonoBehaviour target, string method, object value)
		{
			MethodInfo m = Pick(target.GetType(), method, value, true);
			if (m == null) return null;
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? new object[0] : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		static void Call(Behaviour b, string method)
		{
			MethodInfo m = Pick(b.GetType(), method, null, false);
			if (m != null) Invoke(b as MonoBehaviour, m, new object[0]);
		}

		static void Invoke(MonoBehaviour target, MethodInfo m, object[] args)
		{
			object result;
			try
			{
				result = m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return;
			}
			if (result is IEnumerator && target != null) StartCoroutine(target, (IEnumerator)result);
		}

		internal static void Report(Exception e)
		{
			string where = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0].Trim();
			Log(e.GetType().Name + ": " + e.Message + " " + where);
		}

		static Dictionary<string, List<MethodInfo>> methodCache = new Dictionary<string, List<MethodInfo>>();

		static List<MethodInfo> Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			List<MethodInfo> list;
			if (methodCache.TryGetValue(key, out list)) return list;
			list = new List<MethodInfo>();
			HashSet<string> seen = new HashSet<string>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					string sig = m.ToString();
					if (seen.Add(sig)) list.Add(m);
				}
			methodCache[key] = list;
			return list;
		}

		// With an argument: the one-parameter overload that takes it, else a parameterless one.
		static MethodInfo Pick(Type type, string name, object value, bool oneArg)
		{
			MethodInfo none = null, fit = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0 && none == null) none = m;
				if (oneArg && ps.Length == 1 && fit == null && (value != null ? ps[0].ParameterType.IsInstanceOfType(value) : !ps[0].ParameterType.IsValueType)) fit = m;
			}
			if (value != null) return fit ?? none;
			return none ?? fit;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}
	}
}
