// Stand-in for the Unity engine: the player loop (Awake/Start/Update/coroutines/LateUpdate/Destroy),
// SendMessage dispatch, Instantiate, and the host API a console host uses to load a scene and step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>The host's handle on the engine stand-in.</summary>
	public static class Engine
	{
		/// <summary>Seconds per frame; Time.deltaTime.</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>While true, new GameObjects are assets (prefabs): never updated or found, their Awake never runs.</summary>
		public static bool CreatingPrefabs;
		/// <summary>While true, Awake is held back; setting it to false runs the held Awakes in creation order
		/// (as when Unity loads a scene). Step also runs any held Awakes first.</summary>
		public static bool Loading { get => loading; set { loading = value; if (!value) AwakePending(); } }
		public static readonly PrefabRegistry Prefabs = new PrefabRegistry();
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> OpenedURLs = new List<string>();
		public static readonly List<string> Sounds = new List<string>();
		public static bool QuitRequested;
		public static int Vibrations;
		/// <summary>Every live scene object, in creation order.</summary>
		public static IList<GameObject> Objects => SceneObjects();

		static bool loading;
		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		internal static double now;
		internal static int frame;

		/// <summary>Forgets all objects, prefabs, coroutines, input and records; Time back to 0; Screen 960x640; full volume.</summary>
		public static void Reset()
		{
			foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			all.Clear(); routines.Clear(); destroyQueue.Clear(); Prefabs.Clear();
			Log.Clear(); OpenedURLs.Clear(); Sounds.Clear();
			QuitRequested = false; Vibrations = 0; now = 0; frame = 0; loading = false; CreatingPrefabs = false;
			Input.Reset(); Screen.SetResolution(960, 640, true); Resources.ClearCache(); WWW.pending.Clear();
			SystemInfo.supportsGyroscope = true; Application.systemLanguage = SystemLanguage.English; AudioListener.volume = 1;
		}

		/// <summary>One frame: Start, Update, coroutines, LateUpdate, end-of-frame Destroy, then Time advances.</summary>
		public static void Step()
		{
			WWW.WaitPending((int)(FrameTime * 1000));
			frame++;
			Input.BeginFrame();
			AwakePending();
			foreach (var b in Behaviours()) if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
			// Unity also calls FixedUpdate on each physics step, but this loop calls no
			// FixedUpdate.
			foreach (var b in Behaviours()) if (b.started && Runs(b)) Call(b, "Update");
			foreach (var c in routines.ToArray()) if (Ready(c)) Advance(c);
			foreach (var b in Behaviours()) if (b.started && Runs(b)) Call(b, "LateUpdate");
			DestroyQueued();
			routines.RemoveAll(c => c.finished || c.stopped);
			Input.EndFrame();
			now += FrameTime;
		}

		internal static List<GameObject> SceneObjects() => all.FindAll(g => !g.destroyed && !g.asset);
		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var g in SceneObjects()) if (g.activeInHierarchy) foreach (var c in g.components) if (c is MonoBehaviour b) list.Add(b);
			return list;
		}
		static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.awoken && b.owner.activeInHierarchy;

		internal static void Register(GameObject g) => all.Add(g);
		internal static void SetAsset(GameObject g, bool asset)
		{
			g.asset = asset;
			foreach (var c in g.transform.children) SetAsset(c.owner, asset);
		}

		// ---- Awake ----
		internal static void TryAwake(Component c)
		{
			if (c.awoken || loading || c.owner.asset || !c.owner.activeInHierarchy) return;
			c.awoken = true;
			// Unity calls OnEnable right after Awake on an enabled behaviour, but this stub calls
			// only Awake.
			if (c is MonoBehaviour) Call(c, "Awake");
			else if (c is AudioSource source && source.playOnAwake && source.enabled) source.Play();
		}
		internal static void AwakeTree(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (var c in g.components.ToArray()) TryAwake(c);
			foreach (var t in g.transform.children.ToArray()) AwakeTree(t.owner);
		}
		static void AwakePending()
		{
			for (int i = 0; i < all.Count; i++) if (!all[i].destroyed) foreach (var c in all[i].components.ToArray()) TryAwake(c);
		}

		// ---- reflection dispatch ----
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		/// <summary>An instance method of any visibility with that name and number of parameters, the most derived first.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int arity)
		{
			if (methods.TryGetValue((type, name, arity), out var found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == arity && !m.IsGenericMethodDefinition) { found = m; break; }
			return methods[(type, name, arity)] = found;
		}
		static object Call(Component c, string name)
		{
			var m = FindMethod(c.GetType(), name, 0);
			if (m == null) return null;
			object result = Invoke(c, m, null);
			if (result is IEnumerator e && c is MonoBehaviour b) StartRoutine(b, e, null);
			return result;
		}
		/// <summary>Calls like the engine's native side: an exception is logged, not thrown to the caller.</summary>
		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				if (args != null)
				{
					var ps = m.GetParameters();
					for (int i = 0; i < args.Length; i++) args[i] = Convert(args[i], ps[i].ParameterType);
				}
				return m.Invoke(target, args);
			}
			catch (Exception e) { LogException(e); return null; }
		}
		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (value is IConvertible && (type.IsPrimitive || type.IsEnum)) return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
			return value;
		}
		internal static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			var lines = Array.FindAll(e.ToString().Split('\n'), l => !l.Contains(" System.Reflection.") && !l.Contains("InvokeStub_"));
			Log.Add("ERROR: " + string.Join("\n", lines));
		}

		/// <summary>A component type by name: UnityEngine's first, then any loaded assembly's (the game's too). On the
		/// first miss the assemblies beside the program are loaded, since one named only by string may not be yet.</summary>
		public static Type FindType(string name)
		{
			if (types.TryGetValue(name, out var t)) return t;
			t = typeof(Object).Assembly.GetType("UnityEngine." + name);
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (t != null) break;
				try { t = Array.Find(a.GetTypes(), x => x.Name == name && typeof(Component).IsAssignableFrom(x)); } catch (Exception) { }
			}
			if (t == null && !assembliesScanned)
			{
				assembliesScanned = true;
				var loadedNames = new HashSet<string>(Array.ConvertAll(AppDomain.CurrentDomain.GetAssemblies(), a => a.GetName().Name));
				foreach (var file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
					try { var n = AssemblyName.GetAssemblyName(file); if (!loadedNames.Contains(n.Name)) Assembly.Load(n); } catch (Exception) { }
				return FindType(name);
			}
			if (t != null) types[name] = t;
			return t;
		}
		static bool assembliesScanned;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		// ---- SendMessage ----
		internal static void Send(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (g.activeInHierarchy)
				foreach (var c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour b) || b.destroyed) continue;
					var m = (hasValue ? FindMethod(c.GetType(), name, 1) : null) ?? FindMethod(c.GetType(), name, 0);
					if (m == null) continue;
					received = true;
					if (Invoke(b, m, m.GetParameters().Length == 1 ? new[] { value } : null) is IEnumerator e) StartRoutine(b, e, null);
				}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = name };
			routines.Add(c);
			Advance(c);
			return c;
		}
		internal static Coroutine StartByName(MonoBehaviour owner, string name, object value, bool hasValue)
		{
			var m = (hasValue ? FindMethod(owner.GetType(), name, 1) : null) ?? FindMethod(owner.GetType(), name, 0);
			if (m == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
			object result = Invoke(owner, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			return result is IEnumerator e ? StartRoutine(owner, e, name) : null;
		}
		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			foreach (var c in routines) if (c.owner == (object)owner && (name == null || c.methodName == name)) c.stopped = true;
		}
		internal static void StopTreeCoroutines(GameObject g)
		{
			foreach (var c in routines) if (c.owner.owner.transform.IsChildOf(g.transform)) c.stopped = true;
		}
		static bool Ready(Coroutine c)
		{
			if (c.finished || c.stopped || c.owner.destroyed) return false;
			if (frame < c.readyFrame) return false;
			if (c.waitingOn is Coroutine inner) return inner.finished;
			if (c.waitingOn is WaitForSeconds) return now + 1e-6 >= c.wakeTime;
			if (c.waitingOn is WWW w) return w.isDone;
			return true;
		}
		/// <summary>Runs the coroutine to its next yield. A coroutine that ends resumes those waiting on it;
		/// one that throws is logged and ends, and (as in Unity) those waiting on it do not resume.</summary>
		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); c.stopped = true; return; }
			if (c.stopped || c.owner.destroyed) { c.stopped = true; return; }
			if (!more)
			{
				c.finished = true;
				foreach (var w in routines.ToArray()) if (w.waitingOn == c && Ready(w)) Advance(w);
				return;
			}
			c.waitingOn = c.routine.Current;
			c.readyFrame = frame + 1;
			if (c.waitingOn is WaitForSeconds s) c.wakeTime = now + s.seconds;
		}

		// ---- Destroy ----
		internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }
		static void DestroyQueued()
		{
			// A queued Transform matches neither branch below and is dropped without a message,
			// while Unity refuses to destroy a Transform and logs an error.
			foreach (var o in destroyQueue.ToArray())
			{
				if (o.destroyed) continue;
				if (o is GameObject g)
				{
					g.transform.parentTransform?.children.Remove(g.transform);
					g.transform.parentTransform = null;
					MarkDestroyed(g);
				}
				else if (o is Component c && !(c is Transform))
				{
					c.owner.components.Remove(c);
					c.destroyed = true;
					if (c is MonoBehaviour b) StopRoutines(b, null);
				}
				else if (!(o is Component)) o.destroyed = true;
			}
			destroyQueue.Clear();
			all.RemoveAll(g => g.destroyed);
		}
		/// <summary>
		/// Unity calls OnDisable and OnDestroy on the behaviours being destroyed. Here they are
		/// only marked destroyed and their coroutines stopped.
		/// </summary>
		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.components) { c.destroyed = true; if (c is MonoBehaviour b) StopRoutines(b, null); }
			foreach (var t in g.transform.children) MarkDestroyed(t.owner);
		}

		// ---- Instantiate ----
		/// <summary>Copies a GameObject (or a component's GameObject) with its children, components and field values;
		/// references into the copied hierarchy point at the copies. The copy is a scene object and gets Awake.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.owner;
			if (source == null) { var copy = original.CopyOf(); copy.name = original.name + "(Clone)"; return copy; }
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var created = new List<GameObject>();
			GameObject root = CloneTree(source, map, created);
			root.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			foreach (var g in created) { all.Add(g); foreach (var c in g.components) c.AfterClone(); }
			if (source.transform.parent != null)
			{
				root.transform.position = source.transform.position;
				root.transform.rotation = source.transform.rotation;
				root.transform.localScale = source.transform.lossyScale;
			}
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			AwakeTree(root);
			return map[original];
		}
		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> created)
		{
			var g = new GameObject(source.name, false) { layer = source.layer, tag = source.tag, activeSelfValue = source.activeSelfValue };
			map[source] = g;
			created.Add(g);
			foreach (var c in source.components)
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(copy);
				map[c] = copy;
			}
			Transform from = source.transform, to = g.transform;
			to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
			foreach (var child in from.children)
			{
				var t = CloneTree(child.owner, map, created).transform;
				t.parentTransform = to;
				to.children.Add(t);
			}
			return g;
		}
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Unity copies only serialized fields (public ones or those marked SerializeField) and
			// duplicates serialized lists and arrays. Here every instance field declared between
			// the component's type and Component is copied, except MonoBehaviour's own, including
			// private and non-serialized ones. Arrays are duplicated, but lists and other
			// non-Object references stay shared with the original.
			for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
			if (value is Array a)
			{
				var copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var c)) copy.SetValue(c, i);
				return copy;
			}
			return value;
		}
	}

	/// <summary>The host's prefab registry: registering a GameObject makes it (and its children) an asset.</summary>
	public sealed class PrefabRegistry : Dictionary<string, GameObject>
	{
		public new GameObject this[string name] { get => base[name]; set { Engine.SetAsset(value, true); base[name] = value; } }
		public new void Add(string name, GameObject prefab) => this[name] = prefab;
	}
}
