// Stand-in for the Unity player loop and scene manager. The host (Player/, tests) registers scene
// builders and prefabs, loads a scene and runs frames; written from the game's needs, not the
// engine's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building, assetMode;
		internal static int frameCount;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static Vector2? tap;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabFactories = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingLevel;
		static AsyncOperation pendingOperation;
		static float fixedTime;

		/// <summary>Where Debug, print and what a device would show go; standard error by default.</summary>
		public static TextWriter log = Console.Error;
		/// <summary>What OnGUI drew in the last frame, one line an element.</summary>
		public static readonly List<string> gui = new List<string>();
		/// <summary>Set once Application.Quit runs.</summary>
		public static bool quitRequested;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabFactories[path] = build; }

		/// <summary>Destroys every object, drops the scene and prefab registrations and resets the clock.</summary>
		public static void Reset()
		{
			DestroyAll();
			scenes.Clear();
			prefabFactories.Clear();
			prefabs.Clear();
			pendingLevel = null;
			Time.time = 0;
			Time.timeScale = 1;
			fixedTime = 0;
			quitRequested = false;
			keysDown.Clear();
			tap = null;
			TouchScreenKeyboard.last = null;
			Application.loadedLevelName = string.Empty;
		}

		/// <summary>Switches to the named scene at once.</summary>
		public static void LoadLevel(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			DestroyAll();
			building = true;
			try { build(); }
			finally { building = false; }
			Application.loadedLevelName = name;
			Wake(objects.SelectMany(g => g.components).ToList());
		}

		internal static void LoadLevelAtEndOfFrame(string name, AsyncOperation operation)
		{
			pendingLevel = name;
			pendingOperation = operation;
		}

		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		/// <summary>A tap at a screen point (GUI coordinates, y down) for the next frame's OnGUI buttons.</summary>
		public static void Tap(float x, float y) { tap = new Vector2(x, y); }
		/// <summary>Finishes the open on-screen keyboard with the text; false when none is open.</summary>
		public static bool Type(string text)
		{
			TouchScreenKeyboard k = TouchScreenKeyboard.last;
			if (k == null) return false;
			k.text = text;
			k.done = true;
			TouchScreenKeyboard.last = null;
			return true;
		}

		/// <summary>Runs one frame of dt seconds of real time.</summary>
		public static void Frame(float dt)
		{
			frameCount++;
			float delta = dt * Time.timeScale;
			Time.deltaTime = delta;
			Time.time += delta;
			Each("Start", false);
			fixedTime += delta;
			// The loop runs as many fixed steps as the built-up time holds, with no upper bound,
			// while Unity limits the catch-up per frame through Time.maximumDeltaTime.
			while (fixedTime >= Time.fixedDeltaTime * 0.999f)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate", true);
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = delta;
			Each("Update", true);
			RunCoroutines();
			Each("LateUpdate", true);
			gui.Clear();
			// OnGUI runs once per frame here, while Unity calls it at least twice a frame, once
			// for each GUI event such as layout and repaint.
			Each("OnGUI", true);
			tap = null;
			keysDown.Clear();
			DestroyQueued();
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				LoadLevel(name);
				pendingOperation.isDone = true;
			}
		}

		static void Each(string method, bool needStarted)
		{
			foreach (GameObject g in objects.ToList())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (b.destroyed || !b.awoken || !b.enabled || !g.activeInHierarchy || b.started != needStarted) continue;
					if (!needStarted) b.started = true;
					Call(b, method);
				}
		}

		internal static IEnumerable<Component> ActiveComponents()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();
		}

		internal static void Created(GameObject g)
		{
			if (assetMode) return;
			g.inScene = true;
			objects.Add(g);
		}

		internal static void Wake(IEnumerable<Component> components)
		{
			foreach (Component c in components.ToList())
			{
				if (c.destroyed || !c.owner.inScene || !c.owner.activeInHierarchy) continue;
				if (!c.awoken)
				{
					c.awoken = true;
					Call(c, "Awake");
				}
				if (c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnEnable");
			}
		}

		internal static GameObject Prefab(string path)
		{
			GameObject prefab;
			Func<GameObject> build;
			if (!prefabs.TryGetValue(path, out prefab) && prefabFactories.TryGetValue(path, out build))
			{
				bool saved = assetMode;
				assetMode = true;
				try { prefab = prefabs[path] = build(); }
				finally { assetMode = saved; }
			}
			return prefab;
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
				.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}

		// Instantiate: copies the hierarchy, its components and their fields; references into the
		// copied hierarchy point at the copies.
		internal static GameObject Clone(GameObject source)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject root = CloneObject(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList())
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				if (pair.Key is Behaviour) ((Behaviour)pair.Value).enabledValue = ((Behaviour)pair.Key).enabledValue;
				// Every instance field the game's class declares is copied, private and
				// non-serialized ones too. Reference objects other than Unity objects, arrays and
				// generic lists stay shared with the source. Unity copies only serialized fields
				// and gives the copy its own serializable objects.
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(pair.Value, MapValue(f.GetValue(pair.Key), map));
			}
			if (!building) Wake(root.transform.Hierarchy().SelectMany(g => g.components));
			return root;
		}

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelfValue };
			Transform s = source.transform, t = g.transform;
			map[source] = g;
			map[s] = t;
			t.parentValue = parent;
			if (parent != null) parent.children.Add(t);
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
				map[c] = g.Add(c.GetType());
			foreach (Transform child in s.children.ToList())
				CloneObject(child.gameObject, t, map);
			return g;
		}

		static object MapValue(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) copy.Add(MapValue(item, map));
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Destroyed objects and components are marked and dropped from the lists, but OnDisable
		/// and OnDestroy are never called here, while Unity calls them on destroyed behaviours.
		/// </summary>
		static void DestroyQueued()
		{
			List<Object> queue = destroyQueue.ToList();
			destroyQueue.Clear();
			foreach (Object o in queue)
			{
				GameObject g = o as GameObject;
				if (g == null)
				{
					Component c = (Component)o;
					c.destroyed = true;
					c.owner.components.Remove(c);
					continue;
				}
				Transform t = g.transform;
				if (t.parentValue != null) t.parentValue.children.Remove(t);
				foreach (GameObject d in t.Hierarchy().ToList()) Remove(d);
			}
		}

		static void Remove(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			objects.Remove(g);
		}

		static void DestroyAll()
		{
			// A level load removes every object here, with no OnDestroy calls, while Unity keeps
			// objects marked with DontDestroyOnLoad.
			foreach (GameObject g in objects.ToList()) Remove(g);
			destroyQueue.Clear();
			coroutines.Clear();
			Physics.Clear();
		}

		internal static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				LogException(e);
				c.done = true;
				return;
			}
			c.wait = c.routine.Current;
			c.yieldFrame = frameCount;
			WaitForSeconds w = c.wait as WaitForSeconds;
			if (w != null) c.resumeTime = Time.time + w.seconds;
		}

		static bool Ready(Coroutine c)
		{
			if (frameCount <= c.yieldFrame) return false;
			if (c.wait is WaitForSeconds) return Time.time >= c.resumeTime - 1e-4f;
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			if (c.wait is AsyncOperation) return ((AsyncOperation)c.wait).isDone;
			// Any other yielded value resumes at the next frame's coroutine step, after Update,
			// while Unity gives special yield instructions their own timing.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
				if (!c.done && Ready(c)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			string key = type.FullName + ":" + name + ":" + withArgument;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			List<MethodInfo> found = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				found.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1));
			m = found.OrderBy(x => x.GetParameters().Length == (withArgument ? 1 : 0) ? 0 : 1).FirstOrDefault();
			return methods[key] = m;
		}

		static void Invoke(Component c, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			try
			{
				object[] args = ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
				object result = m.Invoke(c, args);
				// Any callback or message that returns an IEnumerator starts a coroutine here,
				// Update included, while Unity reports an error for an Update written as a
				// coroutine.
				if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			}
			catch (Exception e)
			{
				LogException(e);
			}
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, value);
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		// An engine callback (Awake, Start, Update, OnTriggerEnter, ...): called when the component has it.
		internal static void Call(Component c, string name, object value = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name, value != null);
			if (m != null) Invoke(c, m, value);
		}

		// SendMessage: every component of the object that has the method.
		internal static void Send(GameObject g, string name, object value, bool withArgument)
		{
			bool received = false;
			foreach (Component c in g.components.ToList())
			{
				MethodInfo m = c.destroyed ? null : FindMethod(c.GetType(), name, withArgument);
				if (m == null) continue;
				received = true;
				Invoke(c, m, value);
			}
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver! (" + g.name + ")");
		}

		internal static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", (e.StackTrace ?? string.Empty).Split('\n').Take(2)));
		}
	}
}
