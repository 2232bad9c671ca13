// Stand-in for the Unity engine, which no registry serves: only the members that the scripts in src/
// call, and Engine, the host's side of the loop that runs them. It draws nothing and has no physics
// beyond boxes that touch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		public static void Destroy (Object obj) {
			obj.destroyed = true;
		}

		// Copies the GameObject with its components and their public fields; the copy joins the scene.
		public static Object Instantiate (Object original) {
			GameObject source = (GameObject) original;
			GameObject copy = new GameObject (source.name);
			copy.components.Clear ();
			foreach (Component component in source.components) {
				Component clone = (Component) Activator.CreateInstance (component.GetType ());
				foreach (FieldInfo field in component.GetType ().GetFields ())
					field.SetValue (clone, field.GetValue (component));
				clone.gameObject = copy;
				copy.components.Add (clone);
			}
			Engine.scene.Add (copy);
			return copy;
		}

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator == (Object a, Object b) {
			return ReferenceEquals (a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object other) {
			return ReferenceEquals (this, other);
		}

		public override int GetHashCode () {
			return base.GetHashCode ();
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
		}

		public Transform transform { get { return GetComponent<Transform> (); } }

		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
	}

	public class Transform : Component {
		public Vector3 position;

		public void Translate (Vector3 translation) {
			position = position + translation;
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	// A box of the given size around its object's position.
	public class Collider : Component {
		public Vector3 size;

		internal bool touches (Collider other) {
			return Math.Abs (transform.position.x - other.transform.position.x) * 2 < size.x + other.size.x
				&& Math.Abs (transform.position.y - other.transform.position.y) * 2 < size.y + other.size.y;
		}
	}

	public class TextMesh : Component {
		public string text;
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 left { get { return new Vector3 (-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3 (1f, 0f, 0f); } }

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator * (Vector3 v, float d) {
			return new Vector3 (v.x * d, v.y * d, v.z * d);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 { x = v.x, y = v.y };
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0f);
		}
	}

	public struct Vector2 {
		public float x, y;
	}

	public struct Touch {
		public Vector2 position;
	}

	public enum KeyCode { LeftArrow, RightArrow, Escape }

	public static class Input {
		public static int touchCount { get { return Engine.touches.Count; } }

		public static bool GetKey (KeyCode key) {
			return Engine.keys.Contains (key);
		}

		public static Touch GetTouch (int index) {
			return Engine.touches[index];
		}
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 480;
	}

	public static class Time {
		// The engine's fixed step; every step here is one.
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}

	// Ints kept as "key=value" lines in a file in the working folder, so they outlive a restart.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, int> read () {
			if (!File.Exists (file))
				return new Dictionary<string, int> ();
			return File.ReadAllLines (file).Select (line => line.Split ('=')).ToDictionary (pair => pair[0], pair => int.Parse (pair[1]));
		}

		public static int GetInt (string key) {
			int value;
			return read ().TryGetValue (key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			Dictionary<string, int> all = read ();
			all[key] = value;
			File.WriteAllLines (file, all.Select (pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Application {
		// Scenes are not part of this project: the host acts on the one asked for.
		public static void LoadLevel (string name) {
			Engine.requestedLevel = name;
		}
	}

	public struct Color {
		public float r, g, b, a;
		public static Color green { get { return new Color { g = 1f, a = 1f }; } }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class GUIStyle {
		public int fontSize;
	}

	public class GUISkin {
		public GUIStyle label = new GUIStyle ();
	}

	public static class GUI {
		public static Color color;
		public static GUISkin skin = new GUISkin ();

		public static void Label (Rect position, string text) {
			Engine.labels.Add (text);
		}
	}

	// The host's side: it loads a scene, sets the input for a step and runs the steps.
	public static class Engine {
		public static List<GameObject> scene = new List<GameObject> ();
		public static List<KeyCode> keys = new List<KeyCode> ();
		public static List<Touch> touches = new List<Touch> ();
		public static List<string> labels = new List<string> ();
		public static string requestedLevel;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		public static void Load (params GameObject[] objects) {
			scene = objects.ToList ();
			touching.Clear ();
			requestedLevel = null;
		}

		// One fixed step: Start once, FixedUpdate, OnTriggerEnter on both sides of each new contact,
		// Update and OnGUI; then what was destroyed leaves the scene. Objects made during a step run from the next.
		public static void Step () {
			labels.Clear ();
			List<GameObject> objects = scene.ToList ();
			List<MonoBehaviour> behaviours = objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour behaviour in behaviours.Where (b => !b.started)) {
				behaviour.started = true;
				call (behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours)
				call (behaviour, "FixedUpdate");
			List<Collider> colliders = objects.Select (o => o.GetComponent<Collider> ()).Where (c => c != null).ToList ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (colliders[i].touches (colliders[j])) {
						now.Add ((colliders[i], colliders[j]));
						if (!touching.Contains ((colliders[i], colliders[j]))) {
							enter (colliders[i], colliders[j]);
							enter (colliders[j], colliders[i]);
						}
					}
			touching = now;
			foreach (MonoBehaviour behaviour in behaviours)
				call (behaviour, "Update");
			foreach (MonoBehaviour behaviour in behaviours)
				call (behaviour, "OnGUI");
			scene.RemoveAll (o => o.destroyed);
		}

		static void enter (Collider collider, Collider other) {
			foreach (MonoBehaviour behaviour in collider.gameObject.components.OfType<MonoBehaviour> ())
				call (behaviour, "OnTriggerEnter", other);
		}

		static void call (MonoBehaviour behaviour, string method, params object[] arguments) {
			MethodInfo info = behaviour.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null)
				info.Invoke (behaviour, arguments);
		}
	}
}
