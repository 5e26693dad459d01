// Stand-in for the Unity engine (4.x API), not the engine itself: the object tree, components and scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {

		string objName;

		public virtual string name { get { return objName; } set { objName = value; } }

		internal virtual bool Alive { get { return true; } }

		// False for null and for destroyed objects, as in the engine.
		public static implicit operator bool(Object obj) {
			return obj != null && obj.Alive;
		}

		public static Object Instantiate(Object original) {
			// Unlike Unity, which can clone any Object including a single component, this stub
			// casts to GameObject, so anything else fails the cast.
			return EngineHost.Clone((GameObject)original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = EngineHost.Clone((GameObject)original);
			copy.transform.position = position;
			copy.transform.localRotation = rotation;
			return copy;
		}

		// Destroyed at the end of the frame.
		public static void Destroy(Object obj) {
			// Unlike Unity, which can also destroy a single component, this stub casts to
			// GameObject, so only whole objects can be passed.
			EngineHost.doomed.Add((GameObject)obj);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {

		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		bool active = true;

		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			EngineHost.objects.Add(this);
		}

		internal override bool Alive { get { return !destroyed; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
			EngineHost.Sync(this);
		}

		internal void Attach(Component component) {
			component.owner = this;
			components.Add(component);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			Attach(component);
			EngineHost.Sync(this);
			return component;
		}

		public static GameObject Find(string name) {
			return EngineHost.objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T found) return found;
			}
			return default(T);
		}

		// Skips inactive objects, as the engine does by default.
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) {
			if (!activeInHierarchy) return;
			foreach (Component c in components) {
				if (c is T t) found.Add(t);
			}
			foreach (Transform child in transform.children) child.gameObject.Collect(found);
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, options);
		}

		// Calls every method of that name, public or not, on this object's scripts.
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			// Unity sends no messages to inactive objects; this stub does not check activity and
			// calls the scripts anyway.
			bool received = false;
			foreach (Component c in components.ToArray()) {
				MonoBehaviour script = c as MonoBehaviour;
				if (script != null && script.Call(methodName, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Console.Error.WriteLine("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}
	}

	public class Component : Object {

		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		internal override bool Alive { get { return !owner.destroyed; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ConstantForce constantForce { get { return GetComponent<ConstantForce>(); } }

		public T GetComponent<T>() {
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			T[] found = owner.GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			return owner.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName) {
			owner.SendMessage(methodName);
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {

		internal bool awoken;
		internal bool live;
		internal bool started;

		// Awake and OnEnable when the script becomes active, OnDisable when it stops being so.
		internal void Sync() {
			bool on = owner.activeInHierarchy;
			if (on && !live) {
				live = true;
				if (!awoken) {
					awoken = true;
					Call("Awake", null);
				}
				Call("OnEnable", null);
			} else if (!on && live) {
				live = false;
				Call("OnDisable", null);
			}
		}

		internal bool Call(string methodName, object value) {
			return EngineHost.Invoke(this, methodName, value);
		}
	}

	public class Transform : Component {

		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 eulerAngles;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		/// <summary>
		/// Unlike Unity, localRotation and localEulerAngles are separate fields here, so setting or
		/// rotating one leaves the other as it was.
		/// </summary>
		public Quaternion localRotation;

		// Setting the parent keeps the world position.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				SetParent(value);
				position = world;
				EngineHost.Sync(gameObject);
			}
		}

		internal void SetParent(Transform value) {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		// The parent's position plus the local one; rotation and scale are not composed.
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Kept in [0, 360).
		public Vector3 localEulerAngles {
			get { return eulerAngles; }
			set { eulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		static float Wrap(float angle) {
			angle %= 360f;
			return angle < 0f ? angle + 360f : angle;
		}

		public void Rotate(Vector3 eulers) {
			localEulerAngles = eulerAngles + eulers;
		}

		// A direct child, also an inactive one.
		public Transform FindChild(string name) {
			return children.Find(child => child.name == name);
		}

		public int childCount { get { return children.Count; } }
	}
}
