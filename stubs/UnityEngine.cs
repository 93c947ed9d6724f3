// Stand-in for the Unity engine (UnityEngine), which can't be had here: only what the game's
// scripts call, on plain objects, plus Engine.Frame, one frame step for the start to drive.
// It sends the scripts' messages and runs their coroutines and trigger contacts; nothing is
// drawn and no sound is heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object {
		public string name;

		public static Object FindObjectOfType(Type type) {
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
		}

		//a copy of a GameObject with its components and their field values
		public static GameObject Instantiate(GameObject original) {
			GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
			copy.components = original.components.Select(c => c.CopyTo(copy)).ToList();
			return copy;
		}

		public static void Destroy(Object obj) {
			// Only a GameObject is accepted here, and a component or other object throws on the
			// cast, where Unity destroys any Object; the object and everything under it also leave
			// Engine.objects at once, where Unity waits until the end of the frame.
			GameObject target = (GameObject)obj;
			target.SetActive(false);
			Engine.objects.RemoveAll(o => o.IsIn(target));
		}

		public static void DontDestroyOnLoad(Object target) {
			//only one scene is ever loaded here, so nothing is unloaded
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public GameObject parent;
		internal List<Component> components = new List<Component>();
		internal bool active = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (parent == null || parent.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			if (activeInHierarchy) {
				Engine.Enable(component as MonoBehaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		//showing or hiding an object shows or hides everything under it
		public void SetActive(bool value) {
			GameObject[] tree = Engine.objects.Where(o => o.IsIn(this)).ToArray();
			bool[] before = tree.Select(o => o.activeInHierarchy).ToArray();
			active = value;
			for (int i = 0; i < tree.Length; i++) {
				if (tree[i].activeInHierarchy != before[i]) {
					Engine.touching.RemoveWhere(pair => pair.Item1.gameObject == tree[i] || pair.Item2.gameObject == tree[i]);
					foreach (MonoBehaviour behaviour in tree[i].components.OfType<MonoBehaviour>().ToArray()) {
						if (before[i]) {
							Engine.Disable(behaviour);
						} else {
							Engine.Enable(behaviour);
						}
					}
				}
			}
		}

		internal bool IsIn(GameObject root) {
			return this == root || parent != null && parent.IsIn(root);
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal Component CopyTo(GameObject target) {
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = target;
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		//Unity's messages are found by name, private methods too
		internal object Send(string message, params object[] args) {
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method == null ? null : method.Invoke(this, args);
		}

		public void StartCoroutine(string methodName) {
			// On an inactive object nothing starts and nothing is logged, where Unity logs an
			// error; nothing is returned either, where Unity returns a Coroutine.
			if (gameObject.activeInHierarchy) {
				Engine.Resume(new Coroutine { owner = this, name = methodName, routine = (IEnumerator)Send(methodName) });
			}
		}

		public void StopCoroutine(string methodName) {
			Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
		}
	}

	class Coroutine {
		public MonoBehaviour owner;
		public string name;
		public IEnumerator routine;
		public float wait;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		//one frame: Update on every active behaviour, then coroutines, then trigger contacts
		public static void Frame(float step) {
			Time.deltaTime = step * Time.timeScale;
			foreach (MonoBehaviour behaviour in Active<MonoBehaviour>()) {
				// Start and Update are sent even to a behaviour whose enabled is false, where
				// Unity skips disabled behaviours.
				if (behaviour.gameObject.activeInHierarchy) {
					if (!behaviour.started) {
						behaviour.started = true;
						behaviour.Send("Start");
					}
					behaviour.Send("Update");
				}
			}
			foreach (Coroutine coroutine in coroutines.ToArray()) {
				if (coroutines.Contains(coroutine) && (coroutine.wait -= Time.deltaTime) <= 0) {
					Resume(coroutine);
				}
			}
			Collider2D[] colliders = Active<Collider2D>().Where(c => c.enabled).ToArray();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					if (Overlap(colliders[i], colliders[j]) && (Moving(colliders[i]) || Moving(colliders[j]))) {
						now.Add((colliders[i], colliders[j]));
					}
				}
			}
			// Only OnTriggerEnter2D is sent, once when a pair first overlaps; Unity also sends
			// OnTriggerStay2D and OnTriggerExit2D.
			foreach ((Collider2D a, Collider2D b) in now.Except(touching).ToArray()) {
				Trigger(a, b);
				Trigger(b, a);
			}
			touching = now;
			Input.mouseDown = Input.mouseUp = false;
			Input.keyUp = null;
		}

		static T[] Active<T>() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		static bool Overlap(Collider2D a, Collider2D b) {
			Vector3 distance = a.transform.position - b.transform.position;
			return Math.Abs(distance.x) * 2 < a.size.x + b.size.x && Math.Abs(distance.y) * 2 < a.size.y + b.size.y;
		}

		static bool Moving(Collider2D collider) {
			Rigidbody2D body = collider.GetComponent<Rigidbody2D>();
			return body != null && !body.isKinematic;
		}

		static void Trigger(Collider2D target, Collider2D other) {
			foreach (MonoBehaviour behaviour in target.gameObject.components.OfType<MonoBehaviour>().ToArray()) {
				behaviour.Send("OnTriggerEnter2D", other);
			}
		}

		internal static void Enable(MonoBehaviour behaviour) {
			if (behaviour != null) {
				if (!behaviour.awoken) {
					behaviour.awoken = true;
					behaviour.Send("Awake");
				}
				behaviour.Send("OnEnable");
			}
		}

		internal static void Disable(MonoBehaviour behaviour) {
			behaviour.Send("OnDisable");
			coroutines.RemoveAll(c => c.owner == behaviour);
		}

		internal static void Resume(Coroutine coroutine) {
			if (coroutine.routine.MoveNext()) {
				WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
				coroutine.wait = wait == null ? 0 : wait.seconds;
				if (!coroutines.Contains(coroutine)) {
					coroutines.Add(coroutine);
				}
			} else {
				coroutines.Remove(coroutine);
			}
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.Euler(0, 0, 0);

		//in the object's own rotated space
		public void Translate(Vector3 translation) {
			position += rotation * translation;
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 right { get { return new Vector2(1, 0); } }
		public static Vector2 operator -(Vector2 v) { return new Vector2(-v.x, -v.y); }
		public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }
	}

	//rotations about z only, the one axis of a 2D game
	public struct Quaternion {
		public float z, w;

		/// <summary>
		/// Angles come out from -180 to 180, where Unity gives 0 to 360: Euler(0, 0, -40) reads
		/// back as -40 here and as 320 in Unity.
		/// </summary>
		public Vector3 eulerAngles { get { return new Vector3(0, 0, (float)(Math.Atan2(z, w) * 360 / Math.PI)); } }

		public static Quaternion Euler(float x, float y, float z) {
			double half = z * Math.PI / 360;
			return new Quaternion { z = (float)Math.Sin(half), w = (float)Math.Cos(half) };
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			float cos = q.w * q.w - q.z * q.z, sin = 2 * q.w * q.z;
			return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
	}

	public static class Random {
		static System.Random random = new System.Random();

		//the maximum is exclusive
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape }

	//the start sets what happens this frame; Engine.Frame clears it
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		public static KeyCode? keyUp;

		public static bool GetMouseButtonDown(int button) { return mouseDown; }
		public static bool GetMouseButtonUp(int button) { return mouseUp; }
		public static bool GetKeyUp(KeyCode key) { return keyUp == key; }
	}

	//a pixel camera: one unit a pixel, the screen's centre at the camera
	public class Camera : Behaviour {
		public float pixelWidth, pixelHeight;

		/// <summary>
		/// With no active object tagged MainCamera this throws a NullReferenceException, where
		/// Unity returns null.
		/// </summary>
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); } }

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return transform.position + new Vector3(position.x - pixelWidth / 2, position.y - pixelHeight / 2, position.z);
		}
	}

	public enum RuntimePlatform { Android }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool hasQuit;

		public static void Quit() { hasQuit = true; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	//kept in a plain text file beside the program, written at every change
	public static class PlayerPrefs {
		static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> All {
			get {
				if (prefs == null) {
					prefs = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(kv => kv[0], kv => kv[1]) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		static void Set(string key, IConvertible value) {
			All[key] = value.ToString(CultureInfo.InvariantCulture);
			Save();
		}

		public static bool HasKey(string key) { return All.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			return HasKey(key) && int.TryParse(All[key], out value) ? value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0) {
			float value;
			return HasKey(key) && float.TryParse(All[key], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			return HasKey(key) ? All[key] : defaultValue;
		}

		public static void DeleteKey(string key) {
			All.Remove(key);
			Save();
		}

		public static void DeleteAll() {
			All.Clear();
			Save();
		}

		public static void Save() {
			File.WriteAllLines(path, All.Select(kv => kv.Key + "\t" + kv.Value));
		}
	}

	public class AudioClip : Object { }

	//keeps what it plays, so that the start can show it
	public class AudioSource : Behaviour {
		public AudioClip clip, oneShot;
		public bool loop, playOnAwake = true, isPlaying;
		public float volume = 1;

		public void Play() { isPlaying = true; }
		public void PlayOneShot(AudioClip clip) { oneShot = clip; }
		public void Stop() { isPlaying = false; }
	}

	//a file of that name in the Resources folder beside the program
	public static class Resources {
		public static Object Load(string path) {
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			// Any file of that name gives an AudioClip, whatever its kind, where Unity loads the
			// asset as its own type.
			return Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0 ? new AudioClip { name = path } : null;
		}
	}

	public class Rigidbody2D : Component {
		public bool isKinematic;
	}

	//an axis-aligned box of the given size around the object's position
	public class Collider2D : Behaviour {
		public Vector2 size;
	}

	public class PolygonCollider2D : Collider2D { }
	public class CircleCollider2D : Collider2D { }
	public class BoxCollider : Behaviour { }
}
