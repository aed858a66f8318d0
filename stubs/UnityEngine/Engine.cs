// Stand-in for Unity's player loop (not the engine): builds a scene through the host's builder, wakes it, runs frames
// (Start, triggers, mouse, Update, coroutines, LateUpdate, OnGUI, end-of-frame destroys and scene loads) and hands
// messages to the scripts by name, as Unity does. The host (example/) drives it; nothing in src/ calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float Step = 0.02f;
		// Host: where the engine's events (sound, particles, log, scene) go, and how each scene is built.
		public static Action<string> Output = Console.WriteLine;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static string pendingScene;
		internal static bool quitRequested;
		public static bool QuitRequested => quitRequested;

		static readonly List<GameObject> itsObjects = new List<GameObject>();
		static readonly List<Component> itsComponents = new List<Component>();
		static readonly List<(Object obj, double at)> itsDestroyQueue = new List<(Object, double)>();
		static readonly HashSet<Collider> itsOverlaps = new HashSet<Collider>();
		static readonly Dictionary<(Type, string), MethodInfo> itsMethods = new Dictionary<(Type, string), MethodInfo>();
		static readonly HashSet<string> itsReportedErrors = new HashSet<string>();
		static long itsFrame;
		static GameObject itsPressed;
		static string itsPressName;
		static bool itsPressPending, itsReleasePending;

		internal static void Register(GameObject o) => itsObjects.Add(o);
		internal static void Register(Component c) => itsComponents.Add(c);
		internal static IEnumerable<GameObject> LiveObjects() => itsObjects.Where(o => !o.destroyed && !o.isPrefab);
		internal static IEnumerable<Component> LiveComponents() =>
			itsComponents.Where(c => !c.destroyed && !c.gameObject.destroyed && !c.gameObject.isPrefab);
		static List<MonoBehaviour> Behaviours() => LiveComponents().OfType<MonoBehaviour>().ToList();

		internal static void Log(string text) => Output("log " + text);

		// ---- host's controls ----
		// An object by its name, or by a path of names ("Parent/Child") where a child's name is not unique.
		public static GameObject Find(string name) {
			var path = name.Split('/');
			var t = LiveObjects().FirstOrDefault(o => o.name == path[0])?.transform;
			foreach (var step in path.Skip(1)) t = t?.Find(step);
			return t?.gameObject;
		}
		public static void MakePrefab(GameObject template) {
			foreach (var t in template.transform.SelfAndDescendants()) t.gameObject.isPrefab = true;
		}
		public static void Press(string objectName) { itsPressName = objectName; itsPressPending = true; }
		public static void Release() => itsReleasePending = true;
		public static void Click(float x, float y) => GUI.click = new Vector2(x, y);
		public static void Type(string text) => GUI.typed += text;
		public static IReadOnlyList<string> Drawn => GUI.drawn;

		public static void LoadScene(string name) {
			foreach (var o in itsObjects.ToList()) DestroyNow(o);
			itsObjects.Clear();
			itsComponents.Clear();
			itsDestroyQueue.Clear();
			itsOverlaps.Clear();
			itsPressed = null;
			// A name with no registered builder throws KeyNotFoundException here, unlike Unity,
			// which logs an error and loads nothing.
			Scenes[name]();
			foreach (var b in Behaviours()) Awake(b);
			Output("scene " + name);
		}

		static void Awake(MonoBehaviour b) {
			if (b.awoken) return;
			b.awoken = true;
			// Only Awake is sent when a script wakes; OnEnable, which Unity sends to enabled
			// scripts right after Awake, is never sent by this stub.
			Invoke(b, "Awake", null);
		}

		public static void Frame() {
			itsFrame++;
			Time.itsTime += Time.deltaTime;
			Input.BeginFrame();
			foreach (var b in Behaviours())
				if (!b.started && b.enabled && !b.destroyed) { b.started = true; Invoke(b, "Start", null); }
			Triggers();
			Mouse();
			Each("Update");
			foreach (var b in Behaviours()) {
				foreach (var c in b.coroutines.ToList()) {
					if (c.done || c.lastStepFrame == itsFrame) continue;
					if (c.waitFor != null) { if (!c.waitFor.done) continue; c.waitFor = null; }
					else if (Time.itsTime + 1e-6 < c.resumeAt) continue;
					StepCoroutine(c);
				}
				b.coroutines.RemoveAll(c => c.done);
			}
			Each("LateUpdate");
			GUI.drawn.Clear();
			Each("OnGUI");
			GUI.click = null;
			GUI.typed = "";
			foreach (var d in itsDestroyQueue.Where(d => d.at <= Time.itsTime + 1e-6).ToList()) {
				itsDestroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			if (quitRequested) PlayerPrefs.Save();
			else if (pendingScene != null) {
				var name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		static void Each(string message) {
			foreach (var b in Behaviours()) if (b.started && b.enabled && !b.destroyed && !b.gameObject.destroyed) Invoke(b, message, null);
		}

		// The player's collider against every enabled trigger collider: within its radius is inside.
		static void Triggers() {
			var player = GameObject.FindWithTag("Player");
			var playerCollider = player ? player.GetComponent<Collider>() : null;
			foreach (var c in LiveComponents().OfType<Collider>().ToList()) {
				if (!c.isTrigger || c == playerCollider) continue;
				bool inside = playerCollider && c.enabled && !c.destroyed &&
					(playerCollider.transform.position - c.transform.position).magnitude <= c.radius;
				// Leaving a trigger only drops it from the overlap set and sends nothing, unlike
				// Unity, which sends OnTriggerExit.
				if (!inside) { itsOverlaps.Remove(c); continue; }
				if (itsOverlaps.Add(c)) Send(c.gameObject, "OnTriggerEnter", playerCollider);
				Send(c.gameObject, "OnTriggerStay", playerCollider);
			}
		}

		static void Mouse() {
			if (itsPressPending) {
				itsPressPending = false;
				var target = Find(itsPressName);
				// Exit comes only when a new press picks another object; pointer movement is not
				// simulated, so OnMouseEnter and OnMouseOver, which Unity sends as the pointer
				// moves, never arrive.
				if (itsPressed && itsPressed != target) MouseMessage(itsPressed, "OnMouseExit");
				itsPressed = target;
				if (itsPressed) MouseMessage(itsPressed, "OnMouseDown");
			} else if (itsReleasePending) {
				itsReleasePending = false;
				if (itsPressed) MouseMessage(itsPressed, "OnMouseUp");
				itsPressed = null;
			} else if (itsPressed) MouseMessage(itsPressed, "OnMouseDrag");
		}

		static void MouseMessage(GameObject target, string message) {
			var c = target.GetComponent<Collider>();
			if (c && c.enabled) Send(target, message, null);
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name) {
			if (itsMethods.TryGetValue((type, name), out var found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return itsMethods[(type, name)] = found;
		}

		static bool Invoke(MonoBehaviour b, string name, object value) {
			var m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			try {
				var result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine) StartCoroutine(b, routine, null);
			} catch (TargetInvocationException e) {
				Report(e.InnerException, b.GetType().Name + "." + name);
			}
			return true;
		}

		internal static bool Send(GameObject target, string name, object value) {
			bool received = false;
			foreach (var c in target.components.ToList())
				if (c is MonoBehaviour b && b.enabled && !b.destroyed) received |= Invoke(b, name, value);
			return received;
		}

		// As Unity does, an exception in a script is reported and the game goes on (each different one once).
		static void Report(Exception e, string where) {
			var text = $"error: {e.GetType().Name} in {where}: {e.Message}";
			if (itsReportedErrors.Add(text)) Console.Error.WriteLine(text);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			var c = new Coroutine { routine = routine, owner = owner, name = name };
			owner.coroutines.Add(c);
			StepCoroutine(c);
			return c;
		}

		static void StepCoroutine(Coroutine c) {
			c.lastStepFrame = itsFrame;
			c.resumeAt = 0;
			bool more;
			try { more = c.routine.MoveNext(); } catch (Exception e) { Report(e, c.owner.GetType().Name + " coroutine"); more = false; }
			if (!more || c.done) { c.done = true; return; }
			switch (c.routine.Current) {
				case WaitForSeconds w: c.resumeAt = Time.itsTime + w.seconds; break;
				case Coroutine other: c.waitFor = other; break;
			}
		}

		// ---- objects ----
		internal static void ScheduleDestroy(Object obj, float t) => itsDestroyQueue.Add((obj, Time.itsTime + t));

		// The scripts destroy game objects only: the object, its children and their components go.
		static void DestroyNow(Object obj) {
			// A component passed here fails this cast, unlike Unity, where destroying a component
			// removes just that component; no OnDisable or OnDestroy is sent to the destroyed
			// scripts either, as Unity would.
			var root = (GameObject)obj;
			foreach (var t in root.transform.SelfAndDescendants().ToList()) {
				t.gameObject.destroyed = true;
				itsObjects.Remove(t.gameObject);
				foreach (var c in t.gameObject.components) {
					c.destroyed = true;
					itsComponents.Remove(c);
					if (c is MonoBehaviour b) foreach (var routine in b.coroutines) routine.done = true;
				}
			}
			root.transform.parent?.children.Remove(root.transform);
		}

		// Instantiate: the object and its children, components and field values copied; references into the copied
		// hierarchy point at the copies. The clone wakes at once.
		internal static GameObject Clone(GameObject source, Transform parent) {
			var map = new Dictionary<Object, Object>();
			var made = new List<Component>();
			var clone = CloneTree(source, parent, map, made);
			clone.name = source.name + "(Clone)";
			foreach (var c in made.OfType<MonoBehaviour>())
				for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out var copy)) f.SetValue(c, copy);
			foreach (var b in made.OfType<MonoBehaviour>()) Awake(b);
			return clone;
		}

		static readonly MethodInfo itsMemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> made) {
			var go = new GameObject(source.name) { tag = source.tag };
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.CopyLocal(source.transform);
			foreach (var c in source.components.Where(c => !(c is Transform))) {
				// MemberwiseClone copies every field, private non-serialized ones included, and
				// leaves lists and arrays shared with the source, unlike Unity's Instantiate,
				// which copies serialized fields only and gives the copy its own lists.
				var copy = (Component)itsMemberwiseClone.Invoke(c, null);
				copy.gameObject = go;
				if (copy is MonoBehaviour b) { b.coroutines = new List<Coroutine>(); b.started = b.awoken = false; }
				go.components.Add(copy);
				Register(copy);
				map[c] = copy;
				made.Add(copy);
			}
			foreach (var child in source.transform.children.ToList()) CloneTree(child.gameObject, go.transform, map, made);
			return go;
		}
	}
}
