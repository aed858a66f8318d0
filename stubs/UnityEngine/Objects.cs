// Stand-in for Unity's object model (not the engine): objects, game objects, components, behaviours and transforms,
// only as far as the game's scripts and the example host call them. The frame loop that drives them is in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string itsName = "";
		public virtual string name { get => itsName; set => itsName = value; }

		static bool Alive(Object o) => (object)o != null && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other && this == other;
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj, float t = 0) => Engine.ScheduleDestroy(obj, t);
		// The scripts instantiate game objects only.
		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original as GameObject, parent) as T;
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.LiveComponents().OfType<T>().ToArray();
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			Engine.Register(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Register(c);
			return c;
		}

		public T GetComponent<T>() where T : class => components.FirstOrDefault(c => c is T && !c.destroyed) as T;

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Engine.Log($"SendMessage {methodName} has no receiver!");
		}

		public void BroadcastMessage(string methodName) {
			bool received = false;
			foreach (var t in transform.SelfAndDescendants().ToList()) received |= Engine.Send(t.gameObject, methodName, null);
			if (!received) Engine.Log($"BroadcastMessage {methodName} has no receiver!");
		}

		public static GameObject FindWithTag(string tag) => Engine.LiveObjects().FirstOrDefault(o => o.tag == tag);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal bool awoken, started;
		public bool useGUILayout = true;

		public static void print(object message) => Engine.Log(message?.ToString());

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) =>
			Engine.StartCoroutine(this, (IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null), methodName);
		public void StopCoroutine(string methodName) {
			foreach (var c in coroutines.Where(c => c.name == methodName)) c.done = true;
		}
		public void StopAllCoroutines() {
			foreach (var c in coroutines) c.done = true;
		}
	}

	public class Transform : Component {
		Transform itsParent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 itsLocalPosition;
		Quaternion itsLocalRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		// the Euler angles last set, returned while the rotation is unchanged (as Unity keeps them)
		Vector3 itsEulerHint;
		Quaternion itsHintRotation;

		public Transform parent {
			get => itsParent;
			set {
				var p = position; var r = rotation;
				itsParent?.children.Remove(this);
				itsParent = value;
				itsParent?.children.Add(this);
				position = p; rotation = r;
			}
		}
		public Transform root => itsParent == null ? this : itsParent.root;
		/// <summary>
		/// Matches direct children by exact name only. Unlike Unity, which follows a path such as
		/// "a/b", this stub finds nothing for such a path.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name && !c.destroyed);
		internal IEnumerable<Transform> SelfAndDescendants() => new[] { this }.Concat(children.SelectMany(c => c.SelfAndDescendants()));

		public Vector3 localPosition { get => itsLocalPosition; set => itsLocalPosition = value; }
		public Quaternion localRotation { get => itsLocalRotation; set => itsLocalRotation = value; }
		public Vector3 position {
			get => itsParent == null ? itsLocalPosition : itsParent.TransformPoint(itsLocalPosition);
			set => itsLocalPosition = itsParent == null ? value : itsParent.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => itsParent == null ? itsLocalRotation : itsParent.rotation * itsLocalRotation;
			set => itsLocalRotation = itsParent == null ? value : Quaternion.Inverse(itsParent.rotation) * value;
		}
		public Vector3 localEulerAngles {
			get => SameRotation(itsLocalRotation, itsHintRotation) ? itsEulerHint : itsLocalRotation.eulerAngles;
			set {
				itsLocalRotation = itsHintRotation = Quaternion.Euler(value);
				itsEulerHint = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360));
			}
		}
		public Vector3 eulerAngles {
			get => itsParent == null ? localEulerAngles : rotation.eulerAngles;
			set { if (itsParent == null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
		}
		internal void CopyLocal(Transform from) {
			(itsLocalPosition, itsLocalRotation, localScale) = (from.itsLocalPosition, from.itsLocalRotation, from.localScale);
			(itsEulerHint, itsHintRotation) = (from.itsEulerHint, from.itsHintRotation);
		}
		static bool SameRotation(Quaternion a, Quaternion b) => a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;

		public Vector3 forward => rotation * Vector3.forward;

		internal Vector3 TransformPoint(Vector3 p) {
			var local = itsLocalPosition + itsLocalRotation * Vector3.Scale(localScale, p);
			return itsParent == null ? local : itsParent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			var inParent = itsParent == null ? p : itsParent.InverseTransformPoint(p);
			var v = Quaternion.Inverse(itsLocalRotation) * (inParent - itsLocalPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		public void Rotate(Vector3 eulers) => itsLocalRotation = itsLocalRotation * Quaternion.Euler(eulers);
		public void Translate(Vector3 translation, Space relativeTo) =>
			position += relativeTo == Space.World ? translation : rotation * translation;
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
	}
}
