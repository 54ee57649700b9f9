// Stand-in for the Unity 4 engine's scene (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour), written here from what the game's scripts call; not the engine's code. The host
// builds a scene and plays it with Engine.Frame, one frame a call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		/// <summary>A destroyed object tests false and equals null, as in the engine.</summary>
		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>Destroys at the end of the first frame that is t seconds on, with the children.</summary>
		public static void Destroy(Object obj, float t = 0) {
			if (obj) Engine.destroys.Add((obj, Time.time + t));
		}

		/// <summary>
		/// Only components are searched, so asking for GameObject gives an empty array in this
		/// stub, unlike Unity, which returns the active game objects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) =>
			Engine.Live<Component>().Where(type.IsInstanceOfType).ToArray<Object>();

		/// <summary>
		/// Clones the whole hierarchy with its components and their public fields; a reference to an
		/// object inside the original hierarchy points at its copy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			// The cast throws when a component is passed, unlike Unity, which clones that
			// component's object and returns the copied component.
			GameObject copy = Copy((GameObject)original, null, copies);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in copies) {
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue(pair.Key);
						// Values are assigned as they are, so an array or list held in a field is
						// shared by original and clone, unlike Unity, which copies serialized
						// arrays and lists.
						f.SetValue(pair.Value, value is Object o && copies.TryGetValue(o, out Object mapped) ? mapped : value);
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			Transform from = original.transform, to = copy.transform;
			to.Attach(parent);
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			copies[original] = copy;
			copies[from] = to;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
				copies[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform child in from.children)
				Copy(child.gameObject, to, copies);
			return copy;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;

		public GameObject(string name = "New Game Object") {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
		internal Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		/// <summary>This object's components and its descendants', active or not.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		/// <summary>Calls the method of that name on every script of this object, enabled or not.</summary>
		public void SendMessage(string methodName, object value = null) {
			// A method missing on every script does nothing in this stub, unlike Unity, whose
			// default option logs an error when no receiver is found.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
		}

		/// <summary>
		/// Only a whole name matches; Unity also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
		public Rigidbody rigidbody => gameObject.rigidbody;
		public AudioSource audio => gameObject.audio;
		public Animation animation => gameObject.animation;
		public Renderer renderer => gameObject.renderer;
		public ParticleSystem particleSystem => gameObject.particleSystem;
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
			}
		}

		internal void Attach(Transform newParent) {
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
		}

		public Vector3 position {
			// Parent scale is not applied to position here, unlike Unity, where a scaled parent
			// scales its children's offsets.
			get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}
		public Quaternion rotation {
			get => parent is null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 up => rotation * Vector3.up;
		public Transform root => parent is null ? this : parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Only direct children are matched by exact name; Unity also accepts a path with slashes.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
		public Transform FindChild(string name) => Find(name);

		public void LookAt(Transform target) => LookAt(target.position);
		/// <summary>Turns the forward axis at the point; worldUp is not used, as rotations have no roll.</summary>
		public void LookAt(Vector3 worldPosition, Vector3 worldUp = default) {
			Vector3 direction = worldPosition - position;
			if (direction.magnitude > 1e-6f) rotation = Quaternion.LookRotation(direction);
		}

		public void Translate(Vector3 v) => position += rotation * v;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}

	public class Behaviour : Component {
		/// <summary>A disabled behaviour gets no Start, Update or other frame messages.</summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
		public static void print(object message) => Debug.Log(message);
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float time;
		/// <summary>Fixed: every frame is this long, and so is every physics step.</summary>
		public static float deltaTime = 0.02f;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>
	/// The host's side of the stand-in: plays one frame a call, in the engine's order of messages,
	/// and holds what the engine loads (Resources) and keeps (PlayerPrefs).
	/// </summary>
	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float until;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		static readonly List<Routine> routines = new List<Routine>();
		/// <summary>What Resources.Load finds under each path.</summary>
		public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static int frameCount;

		/// <summary>An empty scene at time 0.</summary>
		public static void Reset() {
			objects.Clear();
			destroys.Clear();
			routines.Clear();
			resources.Clear();
			Physics.contacts.Clear();
			PlayerPrefs.values.Clear();
			Time.time = 0;
			frameCount = 0;
			Input.mousePosition = Vector3.zero;
			Input.mouseButtonHeld = false;
			Input.NextFrame();
		}

		public static void Frame() {
			frameCount++;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			// No Awake or OnEnable is ever sent in this stub, unlike Unity, which calls Awake when
			// a component is created or activated.
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			Send("FixedUpdate");
			Physics.Step();
			Send("Update");
			foreach (Routine r in routines.ToList()) {
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (frameCount > r.frame && Time.time >= r.until) Resume(r);
			}
			Send("LateUpdate");
			Send("OnGUI");
			List<(Object obj, float due)> due = destroys.Where(d => Time.time >= d.due).ToList();
			destroys.RemoveAll(due.Contains);
			foreach (var (obj, _) in due) Remove(obj);
		}

		/// <summary>Plays frames for that many seconds of game time.</summary>
		public static void Play(float seconds) {
			for (float end = Time.time + seconds - Time.deltaTime / 2; Time.time < end;) Frame();
		}

		internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy);
		/// <summary>The components of that type on the active objects.</summary>
		internal static List<T> Live<T>() => Live().SelectMany(g => g.components.OfType<T>()).ToList();

		static List<MonoBehaviour> Behaviours() =>
			Live<MonoBehaviour>().Where(b => b.enabled).ToList();

		static void Send(string message) {
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
				if (b && b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
		}

		internal static void Call(Component target, string method, object value = null) {
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (target && m != null)
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}

		internal static void Resume(Routine r) {
			routines.Remove(r);
			if (!r.steps.MoveNext()) return;
			r.until = Time.time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
			r.frame = frameCount;
			routines.Add(r);
		}

		static void Remove(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject g) {
				foreach (GameObject part in g.Tree().ToList()) {
					part.components.ForEach(c => c.destroyed = true);
					part.destroyed = true;
					objects.Remove(part);
				}
				g.transform.Attach(null);
			} else {
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
			obj.destroyed = true;
		}
	}
}
