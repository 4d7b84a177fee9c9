// Stand-in for the Unity engine, which can't run here: only the members that the game's scripts and the
// example call, doing the work plainly. Engine is the host's side: it runs the frames and loads the levels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		public static implicit operator bool(Object o) => o != null && !o.destroyed;
		public override string ToString() => name;
		public static void Destroy(Object o) { if (o) Engine.doomed.Add(o); }
		public static void DontDestroyOnLoad(GameObject g) { g.kept = true; }
		/// <summary>
		/// The rotation is ignored and the copy keeps the original's name, unlike Unity, which
		/// applies the rotation and adds "(Clone)" to the name.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			var copy = Copy((GameObject)original, map);
			// references that point inside the original point at the copy
			foreach (var c in map.Values.OfType<MonoBehaviour>())
				for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue(c) is Object o && map.ContainsKey(o)) f.SetValue(c, map[o]);
						else if (f.GetValue(c) is Object[] a) {
							var b = (Object[])a.Clone();
							for (int i = 0; i < b.Length; i++) if (b[i] != null && map.ContainsKey(b[i])) b[i] = map[b[i]];
							f.SetValue(c, b);
						}
					}
			copy.transform.position = position;
			return copy;
		}
		static GameObject Copy(GameObject g, Dictionary<Object, Object> map) {
			var copy = new GameObject(g.name) { tag = g.tag, layer = g.layer };
			copy.transform.position = g.transform.position;
			map[g] = copy;
			map[g.transform] = copy.transform;
			foreach (var c in g.components.Skip(1)) {
				var n = (Component)c.MemberwiseClone();
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (var t in g.transform.children) Copy(t.gameObject, map).transform.parent = copy.transform;
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag;
		public int layer;
		public Transform transform;
		internal bool kept;
		internal List<Component> components = new List<Component>();
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
		public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag).ToArray();
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public Collider collider => GetComponent<Collider>();
		// a host's UI event: calls the method on each script of the object
		public void SendMessage(string method) {
			// An object with no such method is passed over silently here, while Unity's
			// SendMessage by default logs an error when nothing receives it.
			foreach (var c in components.OfType<MonoBehaviour>().ToList()) Engine.Call(c, method);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Animation animation => gameObject.animation;
		public AudioSource audio => gameObject.GetComponent<AudioSource>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
		public void Invoke(string method, float delay) { Engine.invokes.Add((this, method, Time.time + delay)); }
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class Transform : Component {
		Vector3 at;
		Transform up;
		internal List<Transform> children = new List<Transform>();
		internal IEnumerable<Transform> Tree() => children.ToList().SelectMany(c => c.Tree()).Prepend(this);
		public Vector3 position {
			get { return at; }
			set { var move = value - at; foreach (var t in Tree()) t.at = t.at + move; }
		}
		public Transform parent {
			get { return up; }
			set { if (up) up.children.Remove(this); up = value; if (value) value.children.Add(this); }
		}
	}

	// an orthographic camera looking along z on a screen of 800 by 480, 100 pixels to a unit
	public class Camera : Behaviour {
		/// <summary>
		/// Unlike Unity, the mapping ignores the camera's projection settings and the real screen
		/// size.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 point) =>
			new Ray(transform.position + new Vector3((point.x - 400) / 100, (point.y - 240) / 100, 0), new Vector3(0, 0, 1));
		public Vector3 WorldToScreenPoint(Vector3 point) {
			var d = point - transform.position;
			return new Vector3(d.x * 100 + 400, d.y * 100 + 240, d.z);
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	// a box
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
		public Bounds bounds => new Bounds { center = transform.position, size = size };
	}

	public struct Bounds {
		public Vector3 center, size;
		public bool Contains(Vector3 p) {
			for (int i = 0; i < 3; i++) if (Math.Abs(p[i] - center[i]) > size[i] / 2) return false;
			return true;
		}
		// the distance along the ray to the box, or infinity
		internal float Hit(Ray ray) {
			float near = 0, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float a = (center[i] - size[i] / 2 - ray.origin[i]) / ray.direction[i];
				float b = (center[i] + size[i] / 2 - ray.origin[i]) / ray.direction[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			return near <= far ? near : float.PositiveInfinity;
		}
	}

	public class Animation : Behaviour {
		float end;
		public bool isPlaying => Time.time < end;
		public void Play(string animation) {
			// Any animation name counts as playing for 0.5 s, unlike Unity, where the named clip
			// must exist and runs for its own length.
			end = Time.time + 0.5f;
			Console.WriteLine(gameObject.name + " animates " + animation);
		}
	}

	public class AudioClip : Object {
		/// <summary>
		/// Every clip lasts 0.3 s here; in Unity length is read-only and comes from the audio data.
		/// </summary>
		public float length = 0.3f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		float end;
		public bool isPlaying => Time.time < end;
		public void Play() {
			end = loop ? float.PositiveInfinity : Time.time + clip.length;
			Console.WriteLine(gameObject.name + " plays " + clip + (loop ? ", looping" : ""));
		}
		public void PlayOneShot(AudioClip sound) {
			end = Time.time + sound.length;
			Console.WriteLine(gameObject.name + " plays " + sound);
		}
		public void Stop() {
			end = 0;
			Console.WriteLine(gameObject.name + " stops");
		}
	}

	public class TextMesh : Component {
		public string text;
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public enum TouchPhase { Ended }

	public enum KeyCode { Escape }

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	// the state the host sets for one frame
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static bool fire1;
		public static Vector3 mousePosition;
		public static KeyCode? key;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int i) => touches[i];
		public static bool GetButtonDown(string button) => button == "Fire1" && fire1;
		public static bool GetKeyDown(KeyCode k) => key == k;
	}

	public static class Time {
		public static float time, deltaTime, timeSinceLevelLoad;
	}

	public static class Mathf {
		public static float Round(float f) => (float)Math.Round(f);
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Physics {
		// the nearest collider on a layer of the mask that the ray meets within the distance
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit();
			foreach (var g in Engine.objects.Where(g => g.collider && (layerMask & 1 << g.layer) != 0)) {
				float d = g.collider.bounds.Hit(ray);
				if (d <= distance) { distance = d; hit.transform = g.transform; }
			}
			return hit.transform;
		}
	}

	public static class Application {
		public static string loadedLevelName;
		public static void LoadLevel(string name) { Engine.level = name; }
		public static void Quit() { Engine.quit = true; }
	}

	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		public static Action<string> build;
		public static bool quit;
		internal static List<Object> doomed = new List<Object>();
		internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		internal static string level;

		// takes a prefab out of the level: it is only copied
		public static GameObject Prefab(GameObject g) {
			foreach (var t in g.transform.Tree()) objects.Remove(t.gameObject);
			return g;
		}
		// clears everything and builds the first level
		public static void Start(string first) {
			objects.ToList().ForEach(Kill);
			invokes.Clear();
			routines.Clear();
			quit = false;
			Load(first);
		}
		static void Load(string name) {
			level = null;
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			build(name);
		}
		static void Kill(Object o) {
			o.destroyed = true;
			if (!(o is GameObject g)) return;
			g.transform.parent = null;
			foreach (var t in g.transform.Tree()) {
				objects.Remove(t.gameObject);
				t.gameObject.destroyed = true;
				t.gameObject.components.ForEach(c => c.destroyed = true);
			}
		}
		internal static void Call(object target, string method) {
			var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.Invoke(target, null) is IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
		}
		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}
		// one frame
		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.timeSinceLevelLoad += deltaTime;
			var scripts = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			// Awake runs at the start of the next Step for every new script, while Unity calls it
			// as soon as the object is loaded or instantiated.
			foreach (var s in scripts.Where(s => s && !s.awoken)) { s.awoken = true; Call(s, "Awake"); }
			foreach (var s in scripts.Where(s => s && s.enabled && !s.started)) { s.started = true; Call(s, "Start"); }
			foreach (var s in scripts.Where(s => s && s.enabled)) Call(s, "Update");
			var due = invokes.Where(i => i.due <= Time.time).ToList();
			invokes.RemoveAll(due.Contains);
			foreach (var i in due.Where(i => i.owner)) Call(i.owner, i.method);
			var woken = routines.Where(r => r.due <= Time.time).ToList();
			routines.RemoveAll(woken.Contains);
			foreach (var r in woken.Where(r => r.owner)) Resume(r.owner, r.routine);
			Input.touches = new Touch[0];
			Input.fire1 = false;
			Input.key = null;
			doomed.ForEach(Kill);
			doomed.Clear();
			if (level != null) {
				objects.Where(g => !g.transform.parent && !g.kept).ToList().ForEach(Kill);
				Load(level);
			}
		}
	}
}
