// A plain stand-in for the Unity engine, with only what the game's scripts call and the little the
// example program needs to drive them: scenes, frames, input, a flat physics step. It is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// These keys are numbered 0 to 4 here, unlike Unity's KeyCode values, and Program relies on
	/// that order.
	/// </summary>
	public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow, Alpha1 }

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored here. Unity adds the required component when the script is added.
		/// </summary>
		public RequireComponent(Type type) {}
	}

	public class Object {
		public string name;

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
			var copies = new Dictionary<object, object> { [original] = clone };
			foreach (var c in original.components)
				copies[c] = c is Transform ? clone.transform : c.MemberwiseClone();
			foreach (var c in original.components.Where(c => !(c is Transform)).Select(c => (Component)copies[c])) {
				c.gameObject = clone;
				c.awoken = c.started = false;
				foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.GetValue(c) is object v && copies.TryGetValue(v, out var copy)) f.SetValue(c, copy);
				clone.components.Add(c);
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.Wake();
			return clone;
		}

		/// <summary>
		/// This removes the object from the scene at once, whereas Unity destroys it only at the
		/// end of the current frame.
		/// </summary>
		public static void Destroy(Object obj) { Engine.Objects.Remove((GameObject)obj); }
		public static void DestroyImmediate(Object obj) { Destroy(obj); }
		public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).kept = true; }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;

		public GameObject(string name = "New Game Object") {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		internal bool inScene { get { return active && Engine.Objects.Contains(this); } }

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			if (c is Transform t) { components.Remove(transform); transform = t; }
			components.Add(c);
			Wake();
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public void SetActive(bool value) {
			active = value;
			Wake();
		}

		/// <summary>Awake runs once for each component, when it is added to an active object or its object is activated.</summary>
		internal void Wake() {
			foreach (var c in components.ToList())
				if (active && !c.awoken) { c.awoken = true; Engine.Send(c, "Awake"); }
		}

		public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(g => g.active && g.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.Objects.FirstOrDefault(g => g.active && g.tag == tag); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		internal bool awoken, started;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {}

	/// <summary>No parents here, so local and world values are the same.</summary>
	public class Transform : Component {
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localPosition { get { return position; } set { position = value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }
		public void Rotate(Vector3 euler) { rotation = rotation * Quaternion.Euler(euler.x, euler.y, euler.z); }
	}

	public class RectTransform : Transform {}

	/// <summary>The host's side: the scenes it registers, the objects of the loaded scene and the frame.</summary>
	public static class Engine {
		public const float Step = .02f;
		public static List<GameObject> Objects = new List<GameObject>();
		public static Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		internal static int levelToLoad = -1;

		public static void Reset() {
			Objects.Clear();
			Time.time = 0;
			Input.EndFrame();
			Input.mousePosition = default(Vector3);
			AudioListener.volume = 1;
			AudioSource.lastPlayed = null;
			Application.loadedLevel = levelToLoad = -1;
			Application.hasQuit = Application.isWebPlayer = Application.isEditor = false;
		}

		public static void Frame() {
			foreach (var b in Live().Where(b => !b.started).ToList()) {
				b.started = true;
				Send(b, "Start");
			}
			Call("FixedUpdate");
			foreach (var body in Objects.ToList().Where(g => g.inScene).SelectMany(g => g.components.OfType<Rigidbody>().ToList())) body.Step();
			Call("Update");
			Time.time += Step;
			Input.EndFrame();
			if (levelToLoad >= 0) Load(levelToLoad);
		}

		public static void Load(int level) {
			levelToLoad = -1;
			Objects.RemoveAll(g => !g.kept);
			Application.loadedLevel = level;
			Scenes[level]();
		}

		internal static void Send(Component c, string message, params object[] args) {
			var m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(c, args);
		}

		static IEnumerable<Behaviour> Live() {
			return Objects.ToList().SelectMany(g => g.components.OfType<Behaviour>().ToList()).Where(b => b.enabled && b.gameObject.inScene);
		}

		static void Call(string message) {
			foreach (var b in Live().ToList())
				if (b.started && b.enabled && b.gameObject.inScene) Send(b, message);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
	}

	/// <summary>Euler angles in degrees, applied z, then x, then y, as Unity does.</summary>
	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Quaternion Euler(float x, float y, float z) {
			float h = Mathf.PI / 360;
			return new Quaternion(0, Mathf.Sin(y * h), 0, Mathf.Cos(y * h)) * new Quaternion(Mathf.Sin(x * h), 0, 0, Mathf.Cos(x * h))
				* new Quaternion(0, 0, Mathf.Sin(z * h), Mathf.Cos(z * h));
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			var q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public Vector3 eulerAngles {
			get {
				float ax = (float)Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1));
				float ay = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float az = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
			}
		}

		static float Degrees(float radians) { return ((radians * 180 / Mathf.PI) % 360 + 360) % 360; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color Lerp(Color a, Color b, float t) {
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Clamp01(float f) { return Math.Clamp(f, 0, 1); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time {
		public static float time;
		/// <summary>
		/// This is always one fixed 0.02 step, whereas Unity's deltaTime is the real length of the
		/// last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.Step; } }
	}

	/// <summary>Keys and buttons count only in the frame the host pressed or released them.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static HashSet<int> buttons = new HashSet<int>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return buttons.Contains(button); }

		public static void PressKey(KeyCode key) { down.Add(key); }
		public static void ReleaseKey(KeyCode key) { up.Add(key); }
		public static void PressMouseButton(int button) { buttons.Add(button); }
		internal static void EndFrame() { down.Clear(); up.Clear(); buttons.Clear(); }
	}

	public static class Screen {
		public static int width = 800, height = 600;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			var c = transform.position;
			return new Vector3(c.x + (p.x * 2 / Screen.width - 1) * orthographicSize * Screen.width / Screen.height,
				c.y + (p.y * 2 / Screen.height - 1) * orthographicSize, c.z + p.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public static class Physics {
		/// <summary>Hits the plane z = 0 ahead of the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = default(RaycastHit);
			// This meets the plane z = 0 without looking for any collider, unlike Unity, which
			// hits only colliders.
			float distance = -ray.origin.z / ray.direction.z;
			if (!(distance >= 0)) return false;
			hit.point = ray.origin + ray.direction * distance;
			return true;
		}
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Rigidbody : Component {
		public float mass = 1;
		public Vector3 velocity;
		bool landed;

		public void AddForce(Vector3 force) { velocity = velocity + force * (Engine.Step / mass); }

		/// <summary>Falls under gravity until it comes down onto the ground plane y = 0, and rests there.</summary>
		internal void Step() {
			if (landed) return;
			velocity.y -= 9.81f * Engine.Step;
			transform.position = transform.position + velocity * Engine.Step;
			if (transform.position.y > 0 || velocity.y >= 0) return;
			landed = true;
			velocity = default(Vector3);
			transform.position = new Vector3(transform.position.x, 0, transform.position.z);
			var ground = new GameObject("Ground");
			Engine.Objects.Remove(ground);
			foreach (var b in gameObject.components.OfType<Behaviour>().ToList()) Engine.Send(b, "OnCollisionEnter", new Collision { gameObject = ground });
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class Sprite : Object {
		public Sprite(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public static AudioClip lastPlayed;
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;

		public void Play() { isPlaying = true; lastPlayed = clip; }
		public void Stop() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			// The object made here is never removed, whereas Unity destroys the one shot audio
			// object once its clip has played.
			var source = new GameObject("One shot audio").AddComponent<AudioSource>();
			source.transform.position = position;
			source.clip = clip;
			source.Play();
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Application {
		public static bool isWebPlayer, isEditor, hasQuit;
		public static int loadedLevel = -1;
		public static void LoadLevel(int level) { Engine.levelToLoad = level; }
		public static void Quit() { hasQuit = true; }
	}

	public class TextMesh : Component {
		public string text;
	}
}

namespace UnityEngine.UI {

	public class Image : MonoBehaviour {
		public Color color = new Color(1, 1, 1, 1);
		public Sprite overrideSprite;
		public float fillAmount = 1;
	}

	public class Text : MonoBehaviour {
		public string text;
	}

	public class Slider : MonoBehaviour {
		public float value;
	}

	public class Button : MonoBehaviour {
		public bool interactable = true;
	}
}
