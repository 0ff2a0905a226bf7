// Stand-in for the Unity 4 engine (UnityEngine): scene objects, components, coroutines and a frame
// loop, with no drawing and no physics. Host is the engine's own side, driven by the start and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI
{
	class Placeholder { }
}

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Copies the object's hierarchy; fields that point into the original point to the copy's counterpart.
		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original as GameObject ?? ((Component)original).gameObject, null, map);
			foreach (Object o in map.Values)
				for (Type t = o.GetType(); o is MonoBehaviour && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(o);
						Object r;
						if (v is Object && map.TryGetValue((Object)v, out r)) f.SetValue(o, r);
						var a = v as Object[];
						if (a != null && a.Any(e => e != null && map.ContainsKey(e)))
						{
							a = (Object[])a.Clone();
							for (int i = 0; i < a.Length; i++) if (a[i] != null && map.ContainsKey(a[i])) a[i] = map[a[i]];
							f.SetValue(o, a);
						}
					}
			copy.name += "(Clone)";
			Host.Awaken(copy);
			return map[original];
		}

		static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			var n = new GameObject(g.name) { tag = g.tag, active = g.active };
			n.transform.parent = parent;
			n.transform.localPosition = g.transform.localPosition;
			n.transform.localScale = g.transform.localScale;
			n.transform.eulerAngles = g.transform.eulerAngles;
			map[g] = n;
			map[g.transform] = n.transform;
			foreach (Component c in g.components.Where(c => !(c is Transform)))
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = n;
				var b = k as MonoBehaviour;
				if (b != null) b.awoken = b.started = false;
				n.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in g.transform.children) Copy(child.gameObject, n.transform, map);
			return n;
		}

		/// <summary>
		/// Takes effect at once here, while Unity destroys at the end of the frame; no OnDisable or
		/// OnDestroy is called.
		/// </summary>
		public static void Destroy(Object o)
		{
			var g = o as GameObject;
			if (o == null) return;
			if ((object)g == null)
			{
				o.destroyed = true;
				if (o is Component) ((Component)o).gameObject.components.Remove((Component)o);
			}
			else
			{
				foreach (GameObject x in Host.Tree(g).ToList())
				{
					x.destroyed = true;
					x.components.ForEach(c => c.destroyed = true);
				}
				g.transform.parent = null;
				Host.objects.RemoveAll(x => x.destroyed);
			}
			Host.StopRoutines();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform = new Transform();
		internal bool active = true, prefab;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// Becoming active wakes the object's scripts; becoming inactive stops their coroutines.
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Host.Awaken(this);
			if (was && !activeInHierarchy) Host.StopRoutines();
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy && !prefab && !Host.loading) Host.Wake((MonoBehaviour)(Component)c);
			return c;
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public void SendMessage(string methodName, object value = null)
		{
			if (activeInHierarchy && !Host.Message(this, methodName, value)) Host.Print("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.Live().Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		/// <summary>
		/// Returns nothing and, on an inactive object, silently starts nothing, where Unity returns
		/// a Coroutine and logs an error.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Host.Run(this, routine, null); }

		public void StartCoroutine(string methodName) { Host.Call(this, methodName, null); }

		public void StopCoroutine(string methodName)
		{
			Host.routines.ForEach(r => r.dead |= r.owner == this && r.name == methodName);
		}
	}

	public class Transform : Component
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition, eulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			// Adds only the parent's position and ignores its rotation and scale, both of which
			// Unity's world position takes into account.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p;
			}
		}

		public void Rotate(Vector3 angles) { eulerAngles = eulerAngles + angles; }
	}

	public class Collider2D : Component { }
	public class TrailRenderer : Component { public float time; }
	public class SpriteRenderer : Component { public Color color = new Color(1, 1, 1); public Sprite sprite; }
	public class TextMesh : Component { public string text = ""; public Color color = new Color(1, 1, 1); public float characterSize = 1; }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		/// <summary>
		/// Adds the force straight to velocity, with no mass or time step as in Unity's default
		/// force mode, and nothing here moves the body.
		/// </summary>
		public void AddForce(Vector2 force) { velocity = velocity + force; }
	}

	public class AudioSource : Component
	{
		public float pitch = 1;

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			Host.Print(string.Format("sound: {0} on {1} (volume {2:0.0#}, pitch {3:0.00})", clip.name, gameObject.name, volumeScale, pitch));
		}
	}

	public static class AudioListener { public static float volume = 1; }

	public enum FontStyle { Normal }

	public class Font : Object
	{
		public string requested = "";
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { requested += characters; }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		public readonly int width, height;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		/// <summary>
		/// Reads nothing here, so a captured texture stays blank.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public struct Rect
	{
		/// <summary>
		/// Ignores its arguments.
		/// </summary>
		public Rect(float x, float y, float width, float height) { }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion { public static Quaternion identity; }

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	// Orthographic: the screen's height spans twice orthographicSize in world units.
	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			// Returns p.z as the world z, where Unity's orthographic camera gives its own z plus
			// p.z; the camera's rotation is ignored too.
			return new Vector3(transform.position.x + (2 * p.x / Screen.width - 1) * w, transform.position.y + (2 * p.y / Screen.height - 1) * h, p.z);
		}
	}

	/// <summary>
	/// A fixed 640x1136 screen, whatever the device.
	/// </summary>
	public static class Screen { public static int width = 640, height = 1136; }

	public static class Time { public static float deltaTime, timeScale = 1; }

	public enum TouchPhase { Began }
	public struct Touch { public TouchPhase phase; }
	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static int touchCount { get { return Host.touch ? 1 : 0; } }
		/// <summary>
		/// Ignores the index and always reports Began, with no position.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch { phase = TouchPhase.Began }; }
		public static bool GetKeyDown(KeyCode key) { return Host.key == key; }
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		public static int targetFrameRate;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static void Quit() { Host.Print("quit"); Host.quit = true; }
		public static void OpenURL(string url) { Host.Print("url: " + url); }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 1, so every run repeats the same numbers, unlike Unity, which picks its seed
		/// at start.
		/// </summary>
		static System.Random random = new System.Random(1);
		public static int seed { set { random = new System.Random(value); } }
		public static int Range(int min, int max) { return min < max ? random.Next(min, max) : min; }
		/// <summary>
		/// Never returns max, which Unity's float Range can.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	// Ints and strings; the host loads them from a file and Save writes them back there.
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		internal static string file;
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + (p.Value is int ? "i:" : "s:") + p.Value));
		}
	}

	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForEndOfFrame { }
	public class WaitForFixedUpdate { }

	public class AndroidJavaObject
	{
		protected readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
		public void Call(string methodName, params object[] args) { Host.Print("Android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(className + "." + fieldName); }
	}

	class Routine
	{
		public MonoBehaviour owner;
		public IEnumerator body;
		public string name;
		public object wait;
		public int frame;
		public double until;
		public bool dead;
	}

	/// <summary>
	/// The engine's side: loads a scene built in code, runs its frames, and hands it the player's touches,
	/// keys and the contacts of its colliders.
	/// </summary>
	public static class Host
	{
		public static readonly List<string> Log = new List<string>();
		public static bool quit;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static bool touch, loading;
		internal static KeyCode key;
		static int frameCount;
		static double time;
		static long fixedSteps;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static void Print(string line)
		{
			Log.Add(line);
			Console.WriteLine(line);
		}

		public static void LoadPrefs(string path)
		{
			PlayerPrefs.file = path;
			if (!File.Exists(path)) return;
			foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2 && p[1].Length > 1))
				PlayerPrefs.values[p[0]] = p[1].StartsWith("i:") ? (object)int.Parse(p[1].Substring(2)) : p[1].Substring(2);
		}

		// The build makes the scene's objects; their scripts wake once it is done, as a loaded scene's do.
		public static void Load(Action build)
		{
			loading = true;
			build();
			loading = false;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) Awaken(g);
		}

		// A template (a prefab) stays out of the scene: not updated, not found; Instantiate copies it in.
		public static void Prefab(GameObject g)
		{
			foreach (GameObject x in Tree(g)) x.prefab = true;
		}

		public static IEnumerable<GameObject> Live() { return objects.Where(g => !g.prefab && g.activeInHierarchy).ToList(); }

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !quit; i++) Frame();
		}

		public static void Seconds(float seconds) { Frames((int)Math.Round(seconds * 60)); }

		public static void Press(GameObject g) { Event(g, "OnMouseDown", null); }
		public static void Release(GameObject g) { Event(g, "OnMouseUp", null); }

		public static void Contact(GameObject a, GameObject b)
		{
			Event(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
			Event(b, "OnTriggerEnter2D", a.GetComponent<Collider2D>());
		}

		public static void Touch() { touch = true; Frame(); }
		public static void Key(KeyCode k) { key = k; Frame(); }

		public static void Clear()
		{
			objects.ForEach(g => { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); });
			objects.Clear();
			routines.Clear();
			Log.Clear();
			PlayerPrefs.values.Clear();
			PlayerPrefs.file = null;
			frameCount = 0;
			time = 0;
			fixedSteps = 0;
			Time.timeScale = AudioListener.volume = 1;
			quit = touch = false;
			key = KeyCode.None;
			Random.seed = 1;
			Application.platform = RuntimePlatform.Android;
			GameCenterManager.IsInitialized = false;
			MobileNativeRateUs.answer = MNDialogResult.REMIND;
			HZIncentivizedAd.Reset();
		}

		static void Frame()
		{
			frameCount++;
			// Every frame lasts exactly 1/60 s scaled by timeScale, unlike Unity's measured frame
			// time.
			Time.deltaTime = Time.timeScale / 60f;
			time += Time.deltaTime;
			Starts();
			// Physics steps every 0.02 s of game time, as the engine's default: a frame may have none, or more than one.
			for (; (fixedSteps + 1) * 0.02 <= time + 1e-6; fixedSteps++)
			{
				Each("FixedUpdate");
				Resume(r => r.wait is WaitForFixedUpdate && r.frame < frameCount);
			}
			Each("Update");
			Resume(r => (r.wait == null || r.wait is int) && r.frame < frameCount || r.wait is WaitForSeconds && r.until <= time + 1e-6);
			Resume(r => r.wait is WaitForEndOfFrame);
			touch = false;
			key = KeyCode.None;
		}

		static List<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }

		static void Starts()
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
				if (Alive(b)) { b.started = true; Call(b, "Start", null); }
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) if (Alive(b)) Call(b, method, null);
		}

		static bool Alive(MonoBehaviour b) { return !b.destroyed && !b.gameObject.prefab && b.gameObject.activeInHierarchy; }

		// Events come within a frame, after the Start of scripts that have just come in.
		static void Event(GameObject g, string method, object arg)
		{
			Starts();
			if (g.activeInHierarchy) Message(g, method, arg);
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			return new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));
		}

		internal static void Awaken(GameObject g)
		{
			if (loading || g.prefab) return;
			Tree(g).Where(x => x.activeInHierarchy).SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList().ForEach(Wake);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null);
			}
			Call(b, "OnEnable", null);
		}

		internal static bool Message(GameObject g, string method, object arg)
		{
			bool taken = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) taken |= Call(b, method, arg);
			return taken;
		}

		// Calls the named method, public or private; one that returns IEnumerator starts as a coroutine.
		internal static bool Call(MonoBehaviour b, string method, object arg)
		{
			MethodInfo m;
			string id = b.GetType().FullName + "." + method;
			if (!methods.TryGetValue(id, out m))
				methods[id] = m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
			if (m == null) return false;
			try
			{
				var routine = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null) as IEnumerator;
				if (routine != null) Run(b, routine, method);
			}
			catch (TargetInvocationException e)
			{
				Print("exception: " + e.InnerException);
			}
			return true;
		}

		// A coroutine runs to its first yield at once; it can't start on an inactive object.
		internal static void Run(MonoBehaviour b, IEnumerator body, string name)
		{
			if (!b.gameObject.activeInHierarchy) return;
			var r = new Routine { owner = b, body = body, name = name };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			try
			{
				r.dead |= !r.body.MoveNext();
			}
			catch (Exception e)
			{
				r.dead = true;
				Print("exception: " + e);
			}
			r.wait = r.body.Current;
			r.frame = frameCount;
			var w = r.wait as WaitForSeconds;
			if (w != null) r.until = time + w.seconds;
		}

		static void Resume(Func<Routine, bool> ready)
		{
			foreach (Routine r in routines.ToList()) if (!r.dead && ready(r)) Step(r);
			routines.RemoveAll(r => r.dead);
		}

		internal static void StopRoutines()
		{
			routines.ForEach(r => r.dead |= r.owner.destroyed || !r.owner.gameObject.activeInHierarchy);
		}
	}
}
