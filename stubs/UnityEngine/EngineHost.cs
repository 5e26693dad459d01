// Stand-in for the Unity engine: the host's side of it, which runs frames, scripts, bodies and triggers.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

	public static class EngineHost {

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		internal static string levelToLoad;

		// Builds the scene of the given name; set by the host.
		public static Action<string> LoadScene;

		// Set by Application.Quit.
		public static bool Quitting { get; internal set; }

		// A fresh start: saved preferences read back, an empty scene.
		public static void Boot() {
			PlayerPrefs.Load();
			Clear();
			Quitting = false;
		}

		public static void PressKey(KeyCode key) {
			Input.pressed.Add(key);
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Input.down.UnionWith(Input.pressed);
			Input.pressed.Clear();

			MonoBehaviour[] scripts = Scripts();
			foreach (MonoBehaviour script in scripts) {
				if (script.live && !script.started) {
					script.started = true;
					script.Call("Start", null);
				}
			}
			foreach (MonoBehaviour script in scripts) {
				if (script.live && script.started) script.Call("Update", null);
			}
			Input.down.Clear();

			// Bodies only move by their velocity here; unlike Unity, gravity, AddForce and
			// ConstantForce never change it.
			foreach (GameObject go in objects.ToArray()) {
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null && !body.isKinematic && go.activeInHierarchy) {
					go.transform.position = go.transform.position + body.velocity * deltaTime;
				}
			}
			Triggers();

			while (doomed.Count > 0) {
				GameObject go = doomed[0];
				doomed.RemoveAt(0);
				Destroy(go);
			}

			if (levelToLoad != null) {
				string level = levelToLoad;
				Clear();
				LoadScene(level);
			}
		}

		public static void Clear() {
			levelToLoad = null;
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) Destroy(go);
			}
			doomed.Clear();
			overlaps.Clear();
			Input.pressed.Clear();
		}

		static MonoBehaviour[] Scripts() {
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in objects) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour script) scripts.Add(script);
				}
			}
			return scripts.ToArray();
		}

		// OnTriggerEnter to both sides of every pair of active collider boxes that begin to overlap.
		static void Triggers() {
			List<Collider> colliders = new List<Collider>();
			List<Vector3> centres = new List<Vector3>();
			foreach (GameObject go in objects) {
				Collider collider = go.GetComponent<Collider>();
				if (collider != null && go.activeInHierarchy) {
					colliders.Add(collider);
					centres.Add(go.transform.position);
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> begun = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Vector3 d = centres[i] - centres[j];
					// Any two active boxes meet here, unlike Unity, where a trigger needs a
					// Rigidbody on one side and a collider marked as trigger; only OnTriggerEnter
					// is sent, never OnTriggerStay or OnTriggerExit.
					if (Math.Abs(d.x) * 2f < a.size.x + b.size.x && Math.Abs(d.y) * 2f < a.size.y + b.size.y && Math.Abs(d.z) * 2f < a.size.z + b.size.z) {
						now.Add((a, b));
						if (!overlaps.Contains((a, b))) begun.Add((a, b));
					}
				}
			}
			overlaps = now;
			// In the order the objects were made.
			foreach ((Collider a, Collider b) in begun) {
				if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}
		}

		static void Destroy(GameObject go) {
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
			foreach (Component c in go.components) {
				if (c is MonoBehaviour script) {
					if (script.live) {
						script.live = false;
						script.Call("OnDisable", null);
					}
					if (script.awoken) script.Call("OnDestroy", null);
				}
			}
			go.destroyed = true;
			go.transform.SetParent(null);
			objects.Remove(go);
		}

		// Lifecycle calls for every script of the object and below it.
		internal static void Sync(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour script) script.Sync();
			}
			foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
		}

		internal static bool Invoke(MonoBehaviour script, string methodName, object value) {
			(Type, string) key = (script.GetType(), methodName);
			if (!methods.TryGetValue(key, out MethodInfo[] found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = key.Item1; t != null; t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == methodName && m.GetParameters().Length <= 1) list.Add(m);
					}
				}
				found = list.ToArray();
				methods[key] = found;
			}
			foreach (MethodInfo m in found) {
				try {
					m.Invoke(script, m.GetParameters().Length == 0 ? null : new object[] { value });
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			return found.Length > 0;
		}

		// Copies the whole hierarchy; references into it point at the copies.
		internal static GameObject Clone(GameObject original) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, copies);
			foreach (KeyValuePair<Object, Object> pair in copies) {
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, copies);
			}
			copy.name = original.name + "(Clone)";
			Sync(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			if (!original.activeSelf) copy.SetActive(false);
			copy.transform.SetParent(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.localEulerAngles = original.transform.localEulerAngles;
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				copies[c] = cc;
			}
			foreach (Transform child in original.transform.children) CopyTree(child.gameObject, copy.transform, copies);
			return copy;
		}

		// A script's public fields; every field of the engine's own components.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies) {
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Component).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Unlike Unity's Instantiate, private script fields marked SerializeField are
					// not copied.
					if (engine || f.IsPublic) f.SetValue(to, Remap(f.GetValue(from), copies));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> copies) {
			if (value is Object obj && copies.TryGetValue(obj, out Object copy)) return copy;
			if (value is Object[] array) {
				Object[] mapped = (Object[])Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) mapped[i] = (Object)Remap(array[i], copies);
				return mapped;
			}
			return value;
		}
	}
}
