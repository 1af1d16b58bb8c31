// Plain stand-in for the Unity 4 engine: only the members that the scripts and the example call.
// The host (example/) builds the scenes, sets Input for one frame and runs Application.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class Object
{
	const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static implicit operator bool(Object o) => o != null && ((o as Component)?.gameObject ?? o as GameObject)?.dead != true;

	/// <summary>
	/// Accepts only a GameObject and marks its whole subtree dead at once; Unity also destroys
	/// single components and waits until the end of the frame.
	/// </summary>
	public static void Destroy(Object o)
	{
		foreach(GameObject g in ((GameObject)o).Tree()) {
			g.dead = true;
			GameObject.all.Remove(g);
			g.SendMessage("OnDestroy");
		}
	}

	// Fields that point into the original hierarchy are aimed at the clone.
	public static Object Instantiate(Object original)
	{
		GameObject root = original as GameObject ?? ((Component)original).gameObject;
		Dictionary<object, object> map = new();
		foreach(GameObject g in root.Tree()) {
			map[g] = g.MemberwiseClone();
			foreach(Component c in g.comps) map[c] = c.MemberwiseClone();
		}
		foreach(object clone in map.Values.ToArray())
			for(Type t = clone.GetType(); t != typeof(object); t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(members | BindingFlags.DeclaredOnly)) f.SetValue(clone, Remap(f.GetValue(clone), map));
		GameObject copy = (GameObject)map[root];
		copy.transform.mParent = null;
		// The clone is always activated and keeps the original's name; Unity copies the active
		// state and appends (Clone) to the name.
		copy.SetActive(true);
		foreach(GameObject g in copy.Tree()) {
			GameObject.all.Add(g);
			foreach(Component c in g.comps) Call(c, "Awake");
		}
		return (Object)map[original];
	}

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		Component clone = (Component)Instantiate(original);
		(clone.transform.position, clone.transform.rotation) = (position, rotation);
		return clone;
	}

	static object Remap(object value, Dictionary<object, object> map)
	{
		if(value is EventDelegate d) return new EventDelegate(Remap(d.target, map), d.method);
		if(value is IList list) {
			IList copy = (IList)(list is Array a ? a.Clone() : Activator.CreateInstance(list.GetType(), list));
			for(int i = 0; i < copy.Count; i++) copy[i] = Remap(copy[i], map);
			return copy;
		}
		return value != null && map.TryGetValue(value, out object mapped) ? mapped : value;
	}

	public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.live).SelectMany(g => g.comps).OfType<T>().ToArray();
	public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

	// A message to one component; an exception is logged, as Unity does.
	internal static void Call(object target, string message, object arg = null)
	{
		MethodInfo m = target.GetType().GetMethod(message, members);
		if(m != null) Try(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : [arg]));
	}

	internal static void Try(Action action)
	{
		try { action(); }
		catch(Exception e) {
			e = e.GetBaseException();
			Debug.Log(e.GetType().Name + ": " + e.Message);
		}
	}
}

// Live objects make the scene; inactive ones and their children (prefabs) do not.
public sealed class GameObject : Object
{
	internal static List<GameObject> all = new();
	internal List<Component> comps = new();
	internal bool dead;
	bool active = true;
	public string name, tag = "Untagged";
	public Transform transform;

	public GameObject(string name)
	{
		this.name = name;
		comps.Add(transform = new Transform { gameObject = this });
		all.Add(this);
	}

	internal bool live => !dead && active && (transform.parent?.gameObject.live ?? true);
	public bool activeSelf => active;
	public AudioSource audio => GetComponent<AudioSource>();
	/// <summary>
	/// Only stores the flag; Unity also sends OnEnable or OnDisable and runs Awake on first
	/// activation.
	/// </summary>
	public void SetActive(bool value) { active = value; }
	internal IEnumerable<GameObject> Tree() => transform.children.ToArray().SelectMany(c => c.gameObject.Tree()).Prepend(this);

	public Component AddComponent(Type type)
	{
		Component c = (Component)Activator.CreateInstance(type);
		c.gameObject = this;
		comps.Add(c);
		if(live) Call(c, "Awake");
		return c;
	}

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

	/// <summary>
	/// A message that no component handles is ignored silently, where Unity's default
	/// RequireReceiver option logs an error.
	/// </summary>
	public void SendMessage(string message, object arg = null) => Array.ForEach(comps.ToArray(), c => Call(c, message, arg));
	public void BroadcastMessage(string message) => Tree().ToList().ForEach(g => g.SendMessage(message));

	public static GameObject Find(string name) => all.FirstOrDefault(g => g.live && g.name == name);
	public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.live && g.tag == tag);
}

public class Component : Object
{
	public GameObject gameObject;
	public string name => gameObject.name;
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public AudioSource audio => GetComponent<AudioSource>();
	public Animation animation => GetComponent<Animation>();
	public Camera camera => GetComponent<Camera>();
	public GUIText guiText => GetComponent<GUIText>();
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	public void SendMessage(string message, object arg = null) { gameObject.SendMessage(message, arg); }
}

public class Behaviour : Component
{
	public bool enabled = true;
	internal bool started;
}

public class MonoBehaviour : Behaviour
{
	// Coroutine steps and animation events, run in the first frame after they are due.
	internal static List<(float at, Action go)> timers = new();

	/// <summary>
	/// Only WaitForSeconds delays a step; any other yielded value, such as a nested IEnumerator,
	/// counts as no wait, whereas Unity runs a nested routine to its end. On an inactive object
	/// this does nothing, where Unity logs an error.
	/// </summary>
	public void StartCoroutine(IEnumerator routine)
	{
		if(gameObject.live) Try(() => {
			if(routine.MoveNext()) timers.Add((Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), () => StartCoroutine(routine)));
		});
	}

	internal static void RunTimers()
	{
		foreach(var t in timers.ToArray())
			if(t.at < Time.time) {
				timers.Remove(t);
				t.go();
			}
	}
}

public class WaitForSeconds(float seconds) { internal float seconds = seconds; }

public class RequireComponent : Attribute
{
	/// <summary>
	/// The type is ignored; Unity adds the required component when the script is added.
	/// </summary>
	public RequireComponent(Type type) { }
}

public class Transform : Component
{
	internal Transform mParent;
	internal List<Transform> children = new();
	internal Quaternion localRotation = Quaternion.identity;
	public Vector3 localPosition, localScale = new Vector3(1, 1, 1);

	public Transform parent
	{
		get => mParent;
		// Keeps the local position, so the world position moves; Unity's parent setter keeps the
		// world position.
		set {
			mParent?.children.Remove(this);
			(mParent = value)?.children.Add(this);
		}
	}

	public Quaternion rotation
	{
		get => mParent ? mParent.rotation * localRotation : localRotation;
		set => localRotation = mParent ? Quaternion.Inverse(mParent.rotation) * value : value;
	}

	public Vector3 position
	{
		get => mParent ? mParent.position + mParent.rotation * localPosition : localPosition;
		set => localPosition = mParent ? Quaternion.Inverse(mParent.rotation) * (value - mParent.position) : value;
	}

	public void Rotate(float x, float y, float z) { localRotation *= Quaternion.Euler(x, y, z); }
	public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
	public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
}

public struct Vector2(float x, float y)
{
	public float x = x, y = y;
	public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
	public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
}

public struct Vector3(float x, float y, float z)
{
	public static readonly Vector3 zero;
	public float x = x, y = y, z = z;
	internal N.Vector3 n => new N.Vector3(x, y, z);
	internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	public float magnitude => n.Length();
	public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.n + b.n);
	public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.n - b.n);
	public static Vector3 operator *(Vector3 a, float d) => From(a.n * d);
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

	/// <summary>
	/// Has no maxSpeed limit and no guard against overshooting the target, both of which Unity's
	/// SmoothDamp has.
	/// </summary>
	public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
	{
		float omega = 2 / smoothTime, k = omega * Time.deltaTime, decay = 1 / (1 + k + 0.48f * k * k + 0.235f * k * k * k);
		Vector3 change = current - target, temp = (velocity + change * omega) * Time.deltaTime;
		velocity = (velocity - temp * omega) * decay;
		return target + (change + temp) * decay;
	}

	public override string ToString() => n.ToString();
}

public struct Quaternion(N.Quaternion q)
{
	public static readonly Quaternion identity = new Quaternion(N.Quaternion.Identity);
	const float radian = MathF.PI / 180;
	N.Quaternion q = q;
	public static Quaternion Euler(Vector3 angles) => Euler(angles.x, angles.y, angles.z);
	public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * radian, x * radian, z * radian));
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));
	public static Quaternion Inverse(Quaternion a) => new Quaternion(N.Quaternion.Inverse(a.q));
	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(N.Quaternion.Multiply(a.q, b.q));
	public static Vector3 operator *(Quaternion a, Vector3 v) => Vector3.From(N.Vector3.Transform(v.n, a.q));
	public override string ToString() => q.ToString();
}

public static class Mathf
{
	public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public struct Bounds(Vector3 center, Vector3 size) { public Vector3 center = center, extents = size * 0.5f; }

public struct Ray { public Vector3 origin, direction; }

public struct RaycastHit { public Vector3 point; public Collider collider; }

// A box of this size at its transform.
public class Collider : Component
{
	public Vector3 size = new Vector3(1, 1, 1);
	public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
}

public class Rigidbody : Component { }

public static class Physics
{
	/// <summary>
	/// Tests every collider as an axis-aligned box of its size, ignoring rotation, scale and
	/// layers, unlike Unity's colliders.
	/// </summary>
	public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
	{
		hit = new RaycastHit();
		foreach(Collider c in Object.FindObjectsOfType<Collider>()) {
			N.Vector3 center = (c.transform.position - ray.origin).n, half = c.size.n * 0.5f;
			N.Vector3 low = (center - half) / ray.direction.n, high = (center + half) / ray.direction.n;
			N.Vector3 near = N.Vector3.Min(low, high), far = N.Vector3.Max(low, high);
			float enter = Math.Max(Math.Max(near.X, near.Y), near.Z);
			if(enter >= 0 && enter <= Math.Min(Math.Min(far.X, far.Y), far.Z) && enter <= distance) {
				distance = enter;
				hit.collider = c;
				hit.point = ray.origin + ray.direction * enter;
			}
		}
		return hit.collider != null;
	}
}

// One perspective projection over the screen, looking along the camera's z.
public class Camera : Behaviour
{
	public float fieldOfView = 60, farClipPlane = 1000;

	N.Vector3 Scale(float z)
	{
		float height = MathF.Tan(fieldOfView * MathF.PI / 360) * 2 * z;
		return new N.Vector3(height * Screen.width / Screen.height, height, 1);
	}

	public Ray ScreenPointToRay(Vector3 point)
	{
		Vector3 d = Vector3.From(new N.Vector3(point.x / Screen.width - 0.5f, point.y / Screen.height - 0.5f, 1) * Scale(1));
		// The ray starts at the camera's position; Unity starts it on the near clip plane.
		return new Ray { origin = transform.position, direction = transform.rotation * d * (1 / d.magnitude) };
	}

	public Vector3 WorldToViewportPoint(Vector3 point)
	{
		Vector3 local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
		return Vector3.From(local.n / Scale(local.z) + new N.Vector3(0.5f, 0.5f, 0));
	}
}

public static class Time { public static float deltaTime, time; }

public enum KeyCode { LeftShift, RightShift }

public struct Touch { public Vector2 deltaPosition; }

// Set by the host for one frame: mouse buttons (by number) and keys held or pressed, axes, touches.
public static class Input
{
	public static Vector3 mousePosition;
	public static HashSet<object> held = new(), pressed = new();
	public static Dictionary<string, float> axes = new();
	public static Touch[] touches = [];
	public static int touchCount => touches.Length;
	public static bool GetMouseButton(int button) => held.Contains(button);
	public static bool GetMouseButtonDown(int button) => pressed.Contains(button);
	public static bool GetKey(KeyCode key) => held.Contains(key);
	public static float GetAxis(string axis) => axes.GetValueOrDefault(axis);
	public static Touch GetTouch(int index) => touches[index];

	internal static void Clear()
	{
		held.Clear();
		pressed.Clear();
		axes.Clear();
		touches = [];
	}
}

public static class PlayerPrefs
{
	public static SortedDictionary<string, object> values = new();
	public static int GetInt(string key, int defaultValue) => (int)values.GetValueOrDefault(key, defaultValue);
	public static float GetFloat(string key, float defaultValue) => (float)values.GetValueOrDefault(key, defaultValue);
	public static void SetInt(string key, int value) { values[key] = value; }
	public static void SetFloat(string key, float value) { values[key] = value; }
	/// <summary>
	/// Writes nothing, so values live only in this process; Unity's Save writes them to disk.
	/// </summary>
	public static void Save() { }
	public static void DeleteAll() { values.Clear(); }
}

public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

public static class Application
{
	public static RuntimePlatform platform;
	public static string loadedLevelName, absoluteURL;
	public static float[] streamProgress = [];
	public static Action<string> sceneBuilder;
	public static bool hasQuit;
	static string pending;
	public static int levelCount => streamProgress.Length;
	public static bool CanStreamedLevelBeLoaded(int level) => streamProgress[level] >= 1;
	public static float GetStreamProgressForLevel(int level) => streamProgress[level];
	public static void LoadLevel(string name) { Debug.Log("LoadLevel " + name); pending = name; }
	public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	public static void Quit() { Debug.Log("Quit"); hasQuit = true; }

	// The host's frame; after it, a pending load replaces the scene and new behaviours get Start.
	public static void Frame(float deltaTime)
	{
		Time.time += Time.deltaTime = deltaTime;
		Each("Update");
		MonoBehaviour.RunTimers();
		Each("LateUpdate");
		// FixedUpdate runs once per frame here, after LateUpdate; Unity runs it on a fixed
		// timestep, possibly several times, before Update.
		Each("FixedUpdate");
		Input.Clear();
		while(pending != null) {
			loadedLevelName = pending;
			pending = null;
			foreach(GameObject g in GameObject.all.ToArray()) if(!g.dead) Object.Destroy(g);
			sceneBuilder(loadedLevelName);
		}
		Each("Start");
	}

	static void Each(string message)
	{
		foreach(GameObject g in GameObject.all.ToArray())
			foreach(Behaviour b in g.comps.OfType<Behaviour>().ToArray())
				if(g.live && b.enabled && b.started != (message == "Start")) {
					b.started = true;
					Object.Call(b, message);
				}
	}
}

public struct Resolution(int width, int height) { public int width = width, height = height; }

public static class Screen
{
	public static int width = 800, height = 600;
	public static bool fullScreen;
	public static Resolution[] resolutions = [new(800, 600), new(1920, 1080)];

	/// <summary>
	/// Applies at once; Unity switches resolution only after the current frame ends.
	/// </summary>
	public static void SetResolution(int width, int height, bool fullscreen)
	{
		Debug.Log("SetResolution " + width + "x" + height + (fullscreen ? " fullscreen" : " windowed"));
		(Screen.width, Screen.height, fullScreen) = (width, height, fullscreen);
	}
}

public static class QualitySettings
{
	public static string[] names = [];
	static int level;
	public static void SetQualityLevel(int index) { Debug.Log("SetQualityLevel " + (level = Math.Clamp(index, 0, names.Length - 1))); }
	public static int GetQualityLevel() => level;
}

public static class AudioListener { public static float volume = 1; }

public class AudioSource : Behaviour
{
	public void Play() { Debug.Log("AudioSource.Play " + name); }
}

// A clip of half a second may name a method that is sent when it ends.
public class Animation : Behaviour
{
	public Dictionary<string, string> events = new();

	/// <summary>
	/// Every clip counts as half a second and nothing animates; only the named event is scheduled.
	/// </summary>
	public void Play(string clip)
	{
		if(events.TryGetValue(clip, out string method)) MonoBehaviour.timers.Add((Time.time + 0.5f, () => SendMessage(method)));
	}
}

public class GUIText : Behaviour { public string text; }

public class Texture(int width, int height) : Object { public int width = width, height = height; }

public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

public static class Random
{
	public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
}
