// A plain stand-in for the Unity engine, not the engine itself: only the members the game's
// scripts call, and the host's frame loop (Application.buildLevel, RunFrame, objects). Nothing is
// drawn or heard and no physics runs: the host raises collisions and triggers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public enum KeyCode { Return, Space, F, H, I, LeftArrow, RightArrow }

	public class Object
	{
		public string name = "";

		/// <summary>
		/// The object goes at the end of this frame, or t seconds later, and stays readable till then.
		/// </summary>
		public static void Destroy (Object obj, float t = 0)
		{
			// Destroying a Component throws InvalidCastException in this stub, unlike Unity, which
			// removes just that component.
			GameObject target = (GameObject)obj;
			target.destroyAt = Math.Min (target.destroyAt, Time.time + t);
		}

		/// <summary>
		/// Copies name, tag, active state, the scale and each component's public fields, as Unity
		/// copies serialized fields; private fields keep their initializers.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original, clone = new GameObject ();
			clone.name = source.name;
			clone.tag = source.tag;
			clone.SetActive (source.activeSelf);
			foreach (Component component in source.components) {
				Component copy = component is Transform ? clone.transform : clone.AddComponent (component.GetType ());
				foreach (FieldInfo field in component.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
					field.SetValue (copy, field.GetValue (component));
				}
			}
			// The rotation argument is ignored here, unlike Unity, which applies it to the clone.
			clone.transform.position = position;
			return clone;
		}

		public static void DontDestroyOnLoad (Object target)
		{
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object
	{
		/// <summary>
		/// Any tag string is accepted in this stub, unlike Unity, which throws for a tag that is
		/// not defined.
		/// </summary>
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component> ();
		internal float destroyAt = float.MaxValue;
		internal bool kept;

		public GameObject ()
		{
			AddComponent<Transform> ();
			Application.objects.Add (this);
		}

		public Transform transform => GetComponent<Transform> ();
		public Collider2D collider2D => GetComponent<Collider2D> ();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D> ();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem> ();
		public AudioSource audio => GetComponent<AudioSource> ();

		/// <summary>
		/// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;

		/// <summary>
		/// Awake and OnEnable are not called on adding, unlike Unity; this stub's first call into a
		/// script is Start in the next RunFrame.
		/// </summary>
		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));

		internal Component AddComponent (Type type)
		{
			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component => components.Find (c => c is T) as T;

		/// <summary>
		/// Calls the method of that name on each script, private or not, with or without the value.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			// A method no component has is silently skipped, unlike Unity, whose default
			// SendMessage logs an error when nothing receives it. This stub also tries every
			// component, not just scripts.
			foreach (Component component in components.ToArray ()) {
				Application.Call (component, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public GUIText guiText => GetComponent<GUIText> ();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D> ();
		public Renderer renderer => GetComponent<Renderer> ();

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Vector3 localPosition { get => position; set => position = value; }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 up => new Vector2 (0, 1);
		public float sqrMagnitude => x * x + y * y;
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion ();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color operator + (Color x, Color y) => new Color (x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Input
	{
		internal static List<KeyCode> down = new List<KeyCode> (), last = new List<KeyCode> ();

		public static bool GetKey (KeyCode key) => down.Contains (key);
		public static bool GetKeyDown (KeyCode key) => down.Contains (key) && !last.Contains (key);
		public static bool anyKeyDown => down.Exists (key => !last.Contains (key));
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Random
	{
		static System.Random source = new System.Random ();

		public static float value => (float)source.NextDouble ();
		public static int Range (int min, int max) => source.Next (min, max);
	}

	public static class Mathf
	{
		public static float Round (float f) => (float)Math.Round (f);
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp (t, 0, 1);

		/// <summary>
		/// A plain easing toward the target over about smoothTime seconds.
		/// </summary>
		public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime) => Lerp (current, target, 0.02f / smoothTime);
	}

	public static class Screen
	{
		public static int height = 900;
		public static bool fullScreen;
	}

	public static class Application
	{
		/// <summary>
		/// The host's part: builds level n into the emptied scene.
		/// </summary>
		public static Action<int> buildLevel;
		public static readonly List<GameObject> objects = new List<GameObject> ();
		static int levelToLoad = -1;

		public static void LoadLevel (int index) => levelToLoad = index;

		/// <summary>
		/// The host's part: one frame with these keys down. Scripts start before their first
		/// Update; destroys and a level load take effect at the end of the frame.
		/// </summary>
		public static void RunFrame (params KeyCode[] keys)
		{
			Input.last = Input.down;
			Input.down = new List<KeyCode> (keys);
			Time.time += 0.02f * Time.timeScale;
			Time.timeSinceLevelLoad += 0.02f * Time.timeScale;
			List<MonoBehaviour> scripts = new List<MonoBehaviour> ();
			foreach (GameObject g in objects.FindAll (g => g.activeSelf)) {
				foreach (Component c in g.components) {
					if (c is MonoBehaviour script && script.enabled) {
						scripts.Add (script);
					}
				}
			}
			foreach (MonoBehaviour script in scripts.FindAll (s => !s.started)) {
				script.started = true;
				Call (script, "Start", null);
			}
			foreach (MonoBehaviour script in scripts) {
				Call (script, "Update", null);
			}
			foreach (GameObject g in objects.ToArray ()) {
				if (g.destroyAt <= Time.time || (levelToLoad >= 0 && !g.kept)) {
					objects.Remove (g);
					g.SendMessage ("OnDestroy");
				}
			}
			if (levelToLoad >= 0) {
				int level = levelToLoad;
				levelToLoad = -1;
				Time.timeSinceLevelLoad = 0;
				buildLevel (level);
				foreach (GameObject g in objects.ToArray ()) {
					g.SendMessage ("OnLevelWasLoaded", level);
				}
			}
		}

		internal static void Call (Component component, string methodName, object value)
		{
			MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (method != null) {
				method.Invoke (component, method.GetParameters ().Length == 0 ? null : new [] { value });
			}
		}
	}

	/// <summary>
	/// Reads Resources/NAME.wav beside the program; the clip's length comes from its header.
	/// </summary>
	public static class Resources
	{
		public static Object Load (string path)
		{
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".wav");
			if (!File.Exists (file)) {
				return null;
			}
			byte[] wav = File.ReadAllBytes (file);
			return new AudioClip { name = path, length = BitConverter.ToInt32 (wav, 40) / (float)BitConverter.ToInt32 (wav, 28) };
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1, dopplerLevel = 1;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Playback never ends in this stub, unlike Unity, where isPlaying turns false once the
		/// clip has finished.
		/// </summary>
		public void Play () => isPlaying = true;
	}

	public class Renderer : Component
	{
		public int sortingLayerID;
		public string sortingLayerName = "Default";
		public Material material = new Material ();
	}

	public class Material
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color> ();

		public void SetColor (string name, Color value) => colors [name] = value;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color (1, 1, 1);
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth, time;
	}

	public class ParticleSystem : Component
	{
		public Color startColor = new Color (1, 1, 1);
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		/// <summary>
		/// One fixed step of 0.02 s on a mass of 1.
		/// </summary>
		public void AddForce (Vector2 force) => velocity += force * 0.02f;
	}

	public class Collider2D : Behaviour
	{
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Vector2 relativeVelocity;
		public Transform transform => gameObject.transform;
	}

	public class GUIText : Component
	{
		public string text = "";
		public int fontSize;
		public Color color = new Color (1, 1, 1);
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;
		public Color color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
	}
}
