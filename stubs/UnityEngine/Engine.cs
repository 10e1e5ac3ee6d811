// Stand-in for the Unity player itself: the object registry, message dispatch by name, the fixed
// 60-frames-a-second loop (Start/FixedUpdate/Update/LateUpdate, coroutines, Invoke, deferred
// Destroy), scene loading through builders the host registers, and blank placeholders for
// inspector references. The start program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingScene;
		static AsyncOperation pendingOp;
		static int placeholderDepth;
		/// <summary>Class names of prefabs whose asset name differs from their component's class.</summary>
		public static readonly Dictionary<string, string> PrefabClasses = new Dictionary<string, string>();
		/// <summary>Errors and exceptions logged since the last Reset.</summary>
		public static readonly List<string> Errors = new List<string>();
		public static string ActiveScene { get; private set; } = "";
		public static bool QuitRequested { get; internal set; }
		public static event Action<string> SceneLoaded;

		class Timer { public MonoBehaviour owner; public string method; public float at, repeat; public Action action; }

		public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

		/// <summary>Destroys everything and restarts the clock: a fresh player for the next boot.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); timers.Clear(); doomed.Clear(); Errors.Clear();
			pendingScene = null; pendingOp = null; QuitRequested = false; ActiveScene = "";
			Time.Reset(); Input.Clear(); PlayerPrefs.Reload(); Resources.Clear(); Application.Clear();
			Social.Clear(); GooglePlayGames.PlayGamesPlatform.Clear(); Facebook.Unity.FB.Clear(); UTNotifications.Manager.Clear(); SocialConnector.SocialConnector.Clear();
		}

		public static void LoadScene(string name)
		{
			// Objects are destroyed before the builder is looked up, so an unknown name leaves an
			// empty scene with ActiveScene set to it, while Unity logs the error and keeps the
			// current scene.
			foreach (var go in Roots().Where(g => !g.keep).ToArray()) DestroyNow(go);
			ActiveScene = name;
			Action b;
			if (builders.TryGetValue(name, out b)) b(); else Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder registered");
			Time.timeSinceLevelLoad = 0;
			SceneLoaded?.Invoke(name);
		}
		internal static AsyncOperation RequestScene(string name) { pendingScene = name; return pendingOp = new AsyncOperation(); }

		public static void RunFrames(int frames) { for (int i = 0; i < frames && !QuitRequested; i++) Step(); }
		public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds * 60f)); }
		/// <summary>Steps until the condition holds; false if it still fails after maxFrames.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 60 * 60)
		{
			for (int i = 0; i < maxFrames; i++) { if (condition()) return true; if (QuitRequested) return false; Step(); }
			return condition();
		}

		public static void Step()
		{
			Time.Advance();
			foreach (var b in Behaviours()) if (!b.started && b.awoken) { b.started = true; Call(b, "Start", null); }
			// FixedUpdate runs exactly once each frame here, whereas Unity runs it as many times
			// as its fixed timestep fits into the frame's time, which can be zero or several.
			foreach (var b in Behaviours()) Call(b, "FixedUpdate", null);
			foreach (var b in Behaviours()) Call(b, "Update", null);
			RunTimers();
			ResumeCoroutines(false);
			foreach (var b in Behaviours()) Call(b, "LateUpdate", null);
			ResumeCoroutines(true);
			Input.EndFrame();
			FlushDestroyed();
			if (pendingScene != null)
			{
				var s = pendingScene; var op = pendingOp; pendingScene = null;
				LoadScene(s);
				if (op != null) op.isDone = true;
			}
		}

		public static void Quit()
		{
			Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}
		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
		public static void Focus(bool focused) { Broadcast("OnApplicationFocus", focused); }
		static void Broadcast(string message, object arg) { foreach (var b in Behaviours()) Call(b, message, arg); }

		internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed && !g.asset).ToArray(); }
		internal static IEnumerable<GameObject> Roots() { return AllObjects().Where(g => g.transform.parent == null); }
		static IEnumerable<Behaviour> Behaviours()
		{
			var list = new List<Behaviour>();
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.components.ToArray()) { var b = c as MonoBehaviour; if (b != null && b.enabled && !b.destroyed) list.Add(b); }
			return list.Where(b => b.isActiveAndEnabled && !b.destroyed);
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		// ---- messages -------------------------------------------------------------------------
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}

		/// <summary>Calls the named message on a component as Unity does; false when it has none.</summary>
		internal static bool Call(Component c, string name, object arg)
		{
			var m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			try
			{
				var ps = m.GetParameters();
				var r = m.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
				var e = r as IEnumerator;
				// Any message that returns an IEnumerator becomes a coroutine here, Awake and
				// Update included, whereas Unity runs only some messages, such as Start, as
				// coroutines.
				if (e != null && c is MonoBehaviour && c.gameObject.activeInHierarchy) StartCoroutine((MonoBehaviour)c, e, null);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return true;
		}

		// ---- lifecycle ------------------------------------------------------------------------
		internal static void Added(Component c)
		{
			FillSerialized(c);
			var b = c as Behaviour;
			if (b != null && c.gameObject.activeInHierarchy) Wake(b);
		}
		static void Wake(Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
		}
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (var c in go.components.ToArray())
			{
				var b = c as Behaviour;
				if (b == null || b.destroyed) continue;
				if (nowActive) Wake(b);
				else if (b.awoken && b.enabled) { Call(b, "OnDisable", null); }
			}
			if (!nowActive) StopCoroutines(go);
			foreach (var child in go.transform.children.ToArray()) if (child.gameObject.selfActive) ActiveChanged(child.gameObject, nowActive);
		}
		internal static void Reparented(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now != wasActive) ActiveChanged(go, now);
		}

		internal static void Destroy(Object obj) { if (!doomed.Contains(obj)) doomed.Add(obj); }
		static void FlushDestroyed()
		{
			while (doomed.Count > 0) { var o = doomed[0]; doomed.RemoveAt(0); if (!o.destroyed) DestroyNow(o); }
		}
		internal static void DestroyNow(Object obj)
		{
			var go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) ActiveChanged(go, false);
				DestroyTree(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			var c = obj as Component;
			if (c is Transform) { DestroyNow(c.gameObject); return; }
			if (c != null)
			{
				var b = c as Behaviour;
				if (b != null && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
				if (b != null && b.awoken) Call(b, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, x => true);
				return;
			}
			obj.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (var c in go.components.ToArray())
			{
				var b = c as Behaviour;
				if (b != null && b.awoken) Call(b, "OnDestroy", null);
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
			timers.RemoveAll(t => t.owner != null && t.owner.gameObject == go);
		}

		// ---- placeholders and copies ----------------------------------------------------------
		internal static GameObject NewChild(GameObject parent, string name)
		{
			var go = new GameObject(name, parent.asset) { placeholder = true };
			if (parent.asset) objects.Remove(go);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.Name.Contains("<"))
						yield return f;
		}

		static void FillSerialized(object target)
		{
			if (placeholderDepth > 3) return;
			placeholderDepth++;
			try
			{
				var owner = target as Component;
				foreach (var f in SerializedFields(target.GetType()))
				{
					if (f.GetValue(target) != null) continue;
					var t = f.FieldType;
					object v = null;
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
					else if (owner != null && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
					{
						if (t.IsAbstract && t != typeof(Component)) continue;
						// An unassigned GameObject or Component field gets a new child object
						// named after the field, whereas Unity leaves such a reference unassigned.
						var go = NewChild(owner.gameObject, f.Name);
						v = t == typeof(GameObject) ? (object)go : t == typeof(Transform) || t == typeof(Component) ? go.transform : go.AddComponent(t);
					}
					else if (!typeof(Object).IsAssignableFrom(t) && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(t))
					{
						v = Activator.CreateInstance(t);
						FillSerialized(v);
					}
					if (v != null) f.SetValue(target, v);
				}
			}
			finally { placeholderDepth--; }
		}

		/// <summary>A placeholder asset (a prefab, never in the scene) holding the given component.</summary>
		internal static GameObject PlaceholderAsset(string name, Type component)
		{
			var go = new GameObject(name, true) { placeholder = true };
			if (component != null && component != typeof(Transform)) go.AddComponent(component);
			return go;
		}

		internal static GameObject Clone(GameObject src, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map.ToArray())
			{
				var from = pair.Key as Component;
				if (from == null || from is Transform) continue;
				// Only fields are copied: values held in properties of the built-in components
				// here, such as an AudioSource's clip or volume, start at their defaults in the
				// copy, whereas Unity's Instantiate copies them.
				foreach (var f in SerializedFields(from.GetType())) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
			}
			if (parent != null) copy.transform.SetParent(parent, false);
			if (copy.activeInHierarchy) ActiveChanged(copy, true);
			return copy;
		}
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, true) { placeholder = src.placeholder, tag = src.tag, layer = src.layer, selfActive = src.selfActive };
			go.asset = false; objects.Add(go);
			map[src] = go; map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(n);
				if (c is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
				map[c] = n;
			}
			foreach (var child in src.transform.children)
			{
				var cc = CopyTree(child.gameObject, map);
				cc.transform.parent = null;
				cc.transform.SetParent(go.transform, false);
			}
			return go;
		}
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			var o = v as Object;
			Object m;
			if (o != null) return map.TryGetValue(o, out m) ? m : o;
			var arr = v as Array;
			if (arr != null)
			{
				var n = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) n.SetValue(Remap(arr.GetValue(i), map), i);
				return n;
			}
			var list = v as IList;
			if (list != null && v.GetType().IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in list) n.Add(Remap(x, map));
				return n;
			}
			return v;
		}

		// ---- coroutines and timers ------------------------------------------------------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var co = new Coroutine { owner = owner, root = routine, method = method };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray()) { c.done = true; coroutines.Remove(c); }
		}
		static void StopCoroutines(GameObject go)
		{
			foreach (var c in coroutines.Where(c => c.owner.gameObject == (object)go).ToArray()) { c.done = true; coroutines.Remove(c); }
		}
		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (Ready(co.wait, endOfFrame)) Advance(co);
			}
		}
		static bool Ready(object w, bool endOfFrame)
		{
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			// WaitForFixedUpdate resumes together with yield null, after Update, whereas Unity
			// resumes it right after the physics step.
			if (w == null || w is WaitForFixedUpdate) return true;
			var s = w as WaitForSeconds; if (s != null) return Time.time >= s.until;
			var c = w as Coroutine; if (c != null) return c.done;
			var y = w as CustomYieldInstruction; if (y != null) return !y.keepWaiting;
			var a = w as AsyncOperation; if (a != null) return a.isDone;
			return true;
		}
		static void Advance(Coroutine co)
		{
			while (co.stack.Count > 0 && !co.done)
			{
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; co.stack.Clear(); }
				if (!more) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
				var w = e.Current;
				var nested = w as IEnumerator;
				if (nested != null && !(w is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				var s = w as WaitForSeconds; if (s != null) s.until = Time.time + s.seconds;
				co.wait = w;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			timers.Add(new Timer { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}
		internal static void Later(float seconds, Action action) { timers.Add(new Timer { action = action, at = Time.time + seconds, repeat = -1 }); }
		internal static void CancelInvoke(MonoBehaviour owner, string method) { timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method)); }
		internal static bool IsInvoking(MonoBehaviour owner, string method) { return timers.Any(t => t.owner == (object)owner && (method == null || t.method == method)); }
		static void RunTimers()
		{
			foreach (var t in timers.Where(t => Time.time >= t.at).ToArray())
			{
				if (t.repeat > 0) t.at += t.repeat; else timers.Remove(t);
				if (t.action != null) t.action();
				else if (!t.owner.destroyed && t.owner.isActiveAndEnabled) Call(t.owner, t.method, null);
			}
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string method;
		internal object wait;
		internal bool done;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		internal float seconds, until;
		public WaitForSecondsRealtime(float time) { seconds = time; until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0.9f; } }
		/// <summary>
		/// allowSceneActivation is stored but never read: the scene loads at the end of the
		/// requesting frame even when it is false, whereas Unity holds such a load at progress 0.9
		/// until it is set true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}
}
