// Engine stand-in: the world, the frame loop and the host's hooks (scenes, prefabs, input,
// settings). The host (the start program, or a test) calls Reset, registers scene builders and
// prefabs, then drives Frame() at a fixed step. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps every live object, pending Invoke and coroutine in static lists that Reset clears, and
	/// sends Unity's messages to them by reflection, so game scripts run on a fixed time step
	/// without rendering.
	/// </summary>
	public static class Engine
	{
		/// <summary>Seconds of game time per frame at timeScale 1.</summary>
		public static float Step = 1f / 30f;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>Where PlayerPrefs are kept between runs; read again by Reset.</summary>
		public static string PrefsPath = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(AppContext.BaseDirectory, "player.prefs.json");
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		/// <summary>Exceptions thrown by the game's callbacks; logged and kept, as Unity keeps running.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>Stand-ins with static state clear it here when the world is made anew.</summary>
		public static event Action OnReset;
		public static int FrameCount;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly List<Object> toDestroy = new List<Object>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static int assetMode;
		internal static int loadedLevel;
		internal static System.Random random = new System.Random();

		internal class CoroutineState { public MonoBehaviour owner; public IEnumerator routine; public object waitFor; }
		internal class PendingInvoke { public MonoBehaviour owner; public string method; public float time; }

		/// <summary>Destroys every object, kept ones too, and starts a fresh world.</summary>
		public static void Reset(int seed)
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); prefabs.Clear(); Scenes.Clear(); coroutines.Clear(); invokes.Clear(); loads.Clear();
			pressed.Clear(); down.Clear(); toDestroy.Clear(); touching.Clear(); Errors.Clear(); pendingLevel = -1;
			Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0; FrameCount = 0; loadedLevel = 0;
			random = new System.Random(seed);
			PlayerPrefs.Load();
			AnimatorData.controllers = null;
			OnReset?.Invoke();
		}

		/// <summary>Builds a prefab: objects made inside never run until instantiated.</summary>
		public static GameObject Prefab(string path, Func<GameObject> build)
		{
			assetMode++;
			try { GameObject go = build(); if (path != null) prefabs[path] = go; return go; }
			finally { assetMode--; }
		}

		/// <summary>Loads a scene: every object not kept is destroyed, then the scene's builder runs.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.persistent) DestroyNow(go);
			loadedLevel = index;
			int before = objects.Count;
			suspended++;
			try { Scenes[index](); }
			finally { suspended--; }
			foreach (GameObject go in objects.Skip(before).ToArray())
				if (go.transform.parent == null && go.activeInHierarchy) Activate(go);
		}
		internal static int suspended;

		public static void PressKey(KeyCode key) { pressed.Add(key); }

		/// <summary>One frame: input, starts, triggers, updates, invokes, coroutines, starts of new objects, animators, GUI, loads, destruction.</summary>
		public static void Frame()
		{
			FrameCount++;
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			down.Clear(); down.UnionWith(pressed); pressed.Clear();

			RunStarts();
			Triggers();
			// Only Update is sent here; this stub never calls FixedUpdate or LateUpdate, which
			// Unity calls every fixed step and after every Update.
			foreach (Behaviour b in Live<Behaviour>())
				if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
			foreach (PendingInvoke i in invokes.Where(i => i.time <= Time.time).ToArray())
			{
				invokes.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.method);
			}
			foreach (CoroutineState c in coroutines.ToArray()) Resume(c);
			RunStarts();
			foreach (Animator a in Live<Animator>()) if (a.isActiveAndEnabled && !a.destroyed) a.Advance(Time.deltaTime);
			foreach (Behaviour b in Live<Behaviour>()) if (b.isActiveAndEnabled && !b.destroyed) Call(b, "OnGUI");
			foreach (AsyncOperation op in loads.ToArray())
			{
				// Progress rises by a fixed 0.1 each frame and reaches the 0.9 limit after nine
				// frames whatever the scene holds, whereas Unity's progress follows the real load.
				op.progress = Math.Min(0.9f, op.progress + 0.1f);
				if (op.progress >= 0.9f && op.allowSceneActivation)
				{
					loads.Remove(op);
					LoadScene(op.scene);
					op.progress = 1; op.isDone = true;
				}
			}
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level);
			}
		}
		internal static int pendingLevel = -1;

		/// <summary>Calls Start on every active behaviour that has not started yet; the host calls it before it hands in input.</summary>
		public static void RunStarts()
		{
			foreach (Behaviour b in Live<Behaviour>())
				if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
		}

		static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (c is T t) list.Add(t);
			return list;
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type))
				return objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList();
			return objects.Where(o => !o.destroyed && o.activeInHierarchy)
				.SelectMany(o => o.components.Where(c => !c.destroyed && type.IsInstanceOfType(c))).ToList<Object>();
		}

		// ---- lifecycle ----

		internal static void Wake(Component c)
		{
			if (c.gameObject.asset || suspended > 0) return;
			if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
			if (c is Behaviour b && b.enabled && !c.enabledCalled && !c.destroyed) { c.enabledCalled = true; Call(c, "OnEnable"); }
		}
		internal static void Disable(Component c)
		{
			if (!c.enabledCalled) return;
			c.enabledCalled = false;
			Call(c, "OnDisable");
			// Setting enabled to false also drops the behaviour's coroutines here, while Unity
			// stops coroutines only when the object is deactivated or the behaviour is destroyed.
			if (c is MonoBehaviour m) coroutines.RemoveAll(x => x.owner == m);
		}
		internal static void Activate(GameObject go)
		{
			if (go.asset || suspended > 0) return;
			foreach (Component c in go.components.ToArray()) if (go.activeInHierarchy && !c.destroyed) Wake(c);
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeInHierarchy) Activate(t.gameObject);
		}
		internal static void Deactivate(GameObject go)
		{
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf) Deactivate(t.gameObject);
			foreach (Component c in go.components.ToArray()) Disable(c);
		}

		internal static void DestroyLater(Object o) { if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o); }
		static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is Component comp)
			{
				Disable(comp);
				Call(comp, "OnDestroy");
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			GameObject go = (GameObject)o;
			if (go.activeInHierarchy) Deactivate(go);
			Kill(go);
			go.transform.parentValue?.children.Remove(go.transform);
		}
		static void Kill(GameObject go)
		{
			foreach (Transform t in go.transform.children.ToArray()) Kill(t.gameObject);
			foreach (Component c in go.components.ToArray()) { if (c.awoken) Call(c, "OnDestroy"); c.destroyed = true; }
			go.destroyed = true;
			objects.Remove(go);
			coroutines.RemoveAll(x => x.owner.gameObject == go);
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		/// <summary>Calls a method by name on the most-derived class that declares it, public or not, as Unity's messages do.</summary>
		public static void Call(Component c, string name, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), name, args.Length);
			if (m == null) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Console.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException);
			}
		}
		static MethodInfo Find(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
				if (found != null) break;
			}
			return methods[(type, name, argc)] = found;
		}
		/// <summary>Calls the method on every component of the object, as SendMessage and animation events do.</summary>
		public static void SendMessage(GameObject go, string name, params object[] args)
		{
			foreach (Component c in go.components.ToArray()) if (!c.destroyed) Call(c, name, args);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			CoroutineState c = new CoroutineState { owner = owner, routine = routine };
			coroutines.Add(c);
			MoveNext(c);
			return new Coroutine();
		}
		static void Resume(CoroutineState c)
		{
			if (!coroutines.Contains(c) || c.owner.destroyed) { coroutines.Remove(c); return; }
			// Reading the result blocks the frame until the request ends, whereas Unity resumes
			// the coroutine on a later frame without blocking.
			if (c.waitFor is WWW w) w.Wait();
			if (c.waitFor is AsyncOperation op && !op.isDone) return;
			MoveNext(c);
		}
		static void MoveNext(CoroutineState c)
		{
			try
			{
				if (c.routine.MoveNext()) c.waitFor = c.routine.Current;
				else coroutines.Remove(c);
			}
			catch (Exception e)
			{
				coroutines.Remove(c);
				Errors.Add(e);
				Console.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
			}
		}

		// ---- triggers ----

		static void Triggers()
		{
			List<Collider2D> all = Live<Collider2D>().Where(c => c.enabled).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					// Only OnTriggerEnter2D is sent, once when a pair begins to overlap; Unity
					// also sends OnTriggerStay2D and OnTriggerExit2D.
					if (!a.destroyed && !b.destroyed) SendMessage(a.gameObject, "OnTriggerEnter2D", b);
					if (!a.destroyed && !b.destroyed) SendMessage(b.gameObject, "OnTriggerEnter2D", a);
				}
			touching = now;
		}

		// ---- instantiate ----

		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			suspended++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			}
			finally { suspended--; }
			if (parent != null) copy.transform.SetParent(parent, worldStays);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.localRotation = rotation.Value;
			if (copy.activeInHierarchy && !copy.asset) Activate(copy);
			return original is GameObject ? copy : map[original];
		}
		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			// The copy keeps the source's name, while Unity appends "(Clone)" to the name of an
			// instantiated object.
			GameObject go = new GameObject(source.name) { tag = source.tag };
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			Transform st = source.transform, t = go.transform;
			t.localPosition = st.localPosition; t.localScale = st.localScale; t.localRotation = st.localRotation; t.localEulerAngles = st.localEulerAngles;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.Attach(go);
				go.components.Add(n);
				if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
				map[c] = n;
			}
			foreach (Transform child in st.children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.parentValue = t;
				t.children.Add(cc.transform);
			}
			return go;
		}
		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); !engineBases.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (Copy(f.GetValue(from), f.FieldType, map, out object v)) f.SetValue(to, v);
				}
		}
		static bool Copy(object value, Type type, Dictionary<Object, Object> map, out object result)
		{
			result = value;
			if (value == null) return true;
			if (value is Object o) { result = map.TryGetValue(o, out Object m) ? m : o; return true; }
			if (type.IsPrimitive || type.IsEnum || value is string || (type.IsValueType && type.Namespace == "UnityEngine")) return true;
			if (value is Array arr)
			{
				Array n = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) { Copy(arr.GetValue(i), arr.GetType().GetElementType(), map, out object e); n.SetValue(e, i); }
				result = n; return true;
			}
			if (value is Events.UnityEventBase ev) { result = ev.CopyPersistent(map); return true; }
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)value) { Copy(e, type.GetGenericArguments()[0], map, out object x); n.Add(x); }
				result = n; return true;
			}
			// Other values, such as instances of plain [Serializable] classes or structs outside
			// UnityEngine, keep the copy's own initial value, whereas Unity copies serializable
			// classes deeply.
			return false;
		}
	}
}
