// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which is not
// on these machines: only the members that the game's scripts, its host and its tests call, keeping the
// engine rules that the scripts rely on. Engine is not the engine's own class: it is the frame loop that
// the host runs. Sound, music volume, vibration and animator triggers are printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Removed at the end of the frame.
		public static void Destroy(Object obj) { Engine.destroyed.Add(obj); }

		public static void DestroyImmediate(Object obj) {
			if (obj is GameObject g) {
				foreach (Transform child in g.transform.children.ToArray()) DestroyImmediate(child.gameObject);
				foreach (Component part in g.components) part.destroyed = true;
				(g.transform.parent == null ? Engine.roots : g.transform.parent.children).Remove(g.transform);
			}
			else if (obj is Component c) c.gameObject.components.Remove(c);
			obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target) { (target as GameObject ?? ((Component)target).gameObject).kept = true; }

		public static Object Instantiate(Object original) { return ((GameObject)original).Copy(null); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		internal Component Copy() {
			Component c = (Component)MemberwiseClone();
			if (c is MonoBehaviour b) b.started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		// Runs the method after that many seconds of game time.
		public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }
	}

	public struct Vector3 {
		public float x, y, z;
	}

	public class Transform : Component {
		public Vector3 position;
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p) {
			(parent == null ? Engine.roots : parent.children).Remove(this);
			parent = p;
			(p == null ? Engine.roots : p.children).Add(this);
		}

		// Finds a child by path, inactive ones too.
		public Transform Find(string path) {
			Transform t = this;
			foreach (string n in path.Split('/'))
				if ((t = t.children.Find(c => c.gameObject.name == n)) == null) return null;
			return t;
		}

		public void SetAsLastSibling() { SetParent(parent); }

		public void Translate(float x, float y, float z) {
			position.x += x;
			position.y += y;
			position.z += z;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) {}

		// A prefab that Resources loads is not in the scene.
		internal GameObject(string name, bool inScene) {
			this.name = name;
			transform = AddComponent<Transform>();
			if (inScene) Engine.roots.Add(transform);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)Add(new T()); }

		Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			Engine.Send(c, "Awake");
			return c;
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>() where T : class {
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		// The old call: sets this object and every descendant.
		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform c in transform.children) c.gameObject.SetActiveRecursively(state);
		}

		string Path { get { return transform.parent == null ? name : transform.parent.gameObject.Path + "/" + name; } }

		// Finds an active object by name or by the end of its path.
		public static GameObject Find(string name) { return Engine.All().FirstOrDefault(g => g.activeInHierarchy && ("/" + g.Path).EndsWith("/" + name)); }

		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.All().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }

		public void SendMessage(string methodName) { Receive(methodName, new object[0], false); }
		public void SendMessageUpwards(string methodName, object value) { Receive(methodName, new[] { value }, true); }

		void Receive(string method, object[] args, bool upwards) {
			int received = 0;
			for (GameObject g = this; g != null; g = upwards && g.transform.parent != null ? g.transform.parent.gameObject : null)
				foreach (Component c in g.components.ToArray())
					if (Engine.Send(c, method, args)) received++;
			if (received == 0) Console.WriteLine("SendMessage " + method + " has no receiver!");
		}

		// A copy with its components and children, at the root.
		internal GameObject Copy(Transform parent) {
			GameObject g = new GameObject(name) { tag = tag, active = active };
			g.transform.position = transform.position;
			if (parent != null) g.transform.SetParent(parent);
			foreach (Component c in components)
				if (!(c is Transform)) g.Add(c.Copy());
			foreach (Transform child in transform.children) child.gameObject.Copy(g.transform);
			return g;
		}
	}

	public static class Engine {
		internal static List<Transform> roots = new List<Transform>();
		internal static List<Object> destroyed = new List<Object>();
		internal static List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

		internal static IEnumerable<GameObject> All() { return roots.ToArray().SelectMany(t => Tree(t.gameObject)); }

		static IEnumerable<GameObject> Tree(GameObject g) { return new[] { g }.Concat(g.transform.children.ToArray().SelectMany(c => Tree(c.gameObject))); }

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Running() { return All().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Runs).ToList(); }

		// One frame: Start once before the first Update, Update on active objects, due Invokes, then
		// the frame's Destroy calls and scene loads.
		public static void Frame(float seconds) {
			Time.realtimeSinceStartup += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Running())
				if (!b.started && Runs(b)) { b.started = true; Send(b, "Start"); }
			foreach (MonoBehaviour b in Running())
				if (b.started && Runs(b)) Send(b, "Update");
			foreach (var i in invokes.Where(i => i.time <= Time.time).ToList()) {
				invokes.Remove(i);
				if (!i.target.destroyed) Send(i.target, i.method);
			}
			foreach (Object o in destroyed.ToArray()) Object.DestroyImmediate(o);
			destroyed.Clear();
			var loads = SceneManager.pending.ToArray();
			SceneManager.pending.Clear();
			foreach (var (scene, mode) in loads) {
				if (mode == LoadSceneMode.Single)
					foreach (Transform t in roots.ToArray())
						if (!t.gameObject.kept) Object.DestroyImmediate(t.gameObject);
				SceneManager.builder(scene);
			}
		}

		// Back to a new start: no objects, no pending calls, time at 0.
		public static void Reset() {
			foreach (Transform t in roots.ToArray()) Object.DestroyImmediate(t.gameObject);
			invokes.Clear();
			destroyed.Clear();
			SceneManager.pending.Clear();
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
		}

		// Calls the method of that name and arguments, if the object has one; an exception is printed.
		internal static bool Send(object target, string method, params object[] args) {
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
			if (m == null) return false;
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
			return true;
		}
	}

	// Time.time stops while timeScale is 0; realtimeSinceStartup does not.
	public static class Time {
		public static float time, deltaTime, realtimeSinceStartup, timeScale = 1;
	}

	public enum KeyCode { Escape }

	public static class Input {
		// The keys held down in this frame.
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
	}

	// Keeps its keys in a file, so that a restart finds them.
	public static class PlayerPrefs {
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, string> keys;

		public static string path { get { return file; } set { file = value; keys = null; } }

		static Dictionary<string, string> Keys {
			get {
				return keys ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
			}
		}

		public static bool HasKey(string key) { return Keys.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Keys[key]) : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return HasKey(key) ? float.Parse(Keys[key], CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		static void Set(string key, string value) {
			Keys[key] = value;
			File.WriteAllLines(file, Keys.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		// The max is excluded.
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	// Loads from the Resources folder that ships beside the game: a .mat file is a Material, any other a prefab.
	public static class Resources {
		public static Object Load(string path) {
			string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, System.IO.Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			string name = System.IO.Path.GetFileNameWithoutExtension(file);
			return file.EndsWith(".mat") ? new Material { name = name } : new GameObject(name, false);
		}
	}

	public class Material : Object {}

	public class MeshRenderer : Component {
		public Material material;
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class Animator : Component {
		public void SetTrigger(string name) { Console.WriteLine("[animator] " + gameObject.name + ": " + name); }
	}

	public class AudioClip : Object {}

	public class AudioSource : Component {
		float level = 1;

		public float volume {
			get { return level; }
			set {
				if (value != level) Console.WriteLine("[music] " + gameObject.name + " volume " + value);
				level = value;
			}
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) { Console.WriteLine("[sound] " + clip.name + " at " + volumeScale); }
	}

	public static class Handheld {
		public static void Vibrate() { Console.WriteLine("[vibrate]"); }
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Button : Component {}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager {
		// Lays out the scene of that name: the host's part.
		public static Action<string> builder;
		internal static List<(string, LoadSceneMode)> pending = new List<(string, LoadSceneMode)>();

		// The scene loads at the end of the frame.
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { pending.Add((sceneName, mode)); }
	}
}
