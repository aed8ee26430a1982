// Stand-in for the Unity engine: what the game and the start call. No physics or rendering; the screen uses world
// units. Engine runs the frame loop; what a player would see or hear prints a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }
		public override string ToString() => name;
		public static T FindObjectOfType<T>() where T : Object => Engine.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

		// Clones the hierarchy; the clone's fields and button calls that referred into the original point at the copies.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>();
			var clone = Copy(original, null, map);
			clone.name += "(Clone)";
			clone.transform.position = position;
			foreach (var c in map.Values.OfType<Component>())
				for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields(Engine.Members | BindingFlags.DeclaredOnly))
						f.SetValue(c, f.GetValue(c) switch
						{
							Events.UnityEvent e => new Events.UnityEvent { calls = e.calls.ConvertAll(a => a.Target != null && map.TryGetValue(a.Target, out var to) ? a.Method.CreateDelegate<Action>(to) : a) },
							Object o when map.TryGetValue(o, out var to) => to,
							var v => v
						});
			foreach (var b in map.Values.OfType<MonoBehaviour>()) Engine.Send(b, "Awake");
			return clone;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.SetActive(original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localEulerAngles = original.transform.localEulerAngles;
			copy.transform.localScale = original.transform.localScale;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (var c in original.components.Skip(1)) copy.components.Add((Component)(map[c] = c.Copy()));
			foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly List<Component> components = new();
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform => (Transform)components[0];
		public GameObject(string name) { this.name = name; AddComponent<Transform>(); Engine.objects.Add(this); }
		/// <summary>
		/// Only the flag changes: no OnEnable, OnDisable or Awake is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		/// <summary>
		/// This only attaches the component; Awake comes later, from Engine.Frame or Instantiate,
		/// whereas Unity calls Awake at once on a new MonoBehaviour of an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() where T : class => GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		public void SendMessage(string methodName, object value = null) { foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, methodName, value); }
		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		/// <summary>
		/// Only the getter is overridden, so setting a component's name stores it on the component,
		/// where Unity renames the GameObject.
		/// </summary>
		public override string name => gameObject.name;
		public string tag => gameObject.tag;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal Component Copy() => (Component)MemberwiseClone();
	}

	// A child's position and rotation add to its parent's.
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new();
		public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);
		public Transform parent { get => parentTransform; set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); } }
		public Vector3 position { get => (parent?.position ?? default) + localPosition; set => localPosition = value - (parent?.position ?? default); }
		public Vector3 eulerAngles { get => (parent?.eulerAngles ?? default) + localEulerAngles; set => localEulerAngles = value - (parent?.eulerAngles ?? default); }
		public Transform GetChild(int index) => children[index];
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Call { target = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		/// <summary>
		/// What a step yields is never read, so a routine advances one step every frame, while
		/// Unity waits on a yielded instruction such as WaitForSeconds.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { if (Engine.Run(routine.MoveNext)) Engine.coroutines.Add(routine); }
		public static void print(object message) => Debug.Log(message);
	}

	public static class Engine
	{
		public const float FrameTime = 0.02f;
		public const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		public class Call { public MonoBehaviour target; public string method; public float due, repeat; }
		internal static readonly List<GameObject> objects = new();
		internal static readonly List<Call> invokes = new();
		internal static readonly List<IEnumerator> coroutines = new();
		internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();
		static List<MonoBehaviour> Behaviours(bool all = false) => Live().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => all || b.enabled).ToList();

		// A script's exception is printed and the loop goes on, as in Unity.
		public static bool Run(Func<bool> call)
		{
			try { return call(); }
			catch (Exception e)
			{
				e = e is TargetInvocationException { InnerException: { } inner } ? inner : e;
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
				return false;
			}
		}
		public static void Run(Action call) => Run(() => { call(); return true; });

		internal static void Send(MonoBehaviour b, string methodName, object value = null)
		{
			var m = b.GetType().GetMethod(methodName, Members);
			if (m != null) Run(() => m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }));
		}

		// Takes a hierarchy out of the scene, to be instantiated.
		public static GameObject Prefab(GameObject g)
		{
			objects.Remove(g);
			foreach (var child in g.transform.children) Prefab(child.gameObject);
			return g;
		}

		public static void Frame()
		{
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			if (SceneManager.pending.Find(o => o.allowSceneActivation) is { } op)
			{
				SceneManager.pending.Clear();
				foreach (var b in Behaviours(true)) Send(b, "OnDestroy");
				objects.Clear(); invokes.Clear(); coroutines.Clear();
				SceneManager.active = new Scene { name = SceneManager.scenes[op.index], buildIndex = op.index };
				Console.WriteLine("scene opened: " + SceneManager.active.name);
				SceneManager.sceneLoaded?.Invoke(SceneManager.active);
				foreach (var b in Behaviours(true)) Send(b, "Awake");
			}
			foreach (var b in Behaviours().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
			if (Input.down && Physics2D.Raycast(Input.mousePosition, Vector2.zero).collider is { } hit) hit.gameObject.SendMessage("OnMouseDown");
			foreach (var b in Behaviours()) Send(b, "Update");
			foreach (var call in invokes.ToList().Where(c => c.due <= Time.time))
			{
				if (call.repeat < 0) invokes.Remove(call); else call.due += call.repeat;
				Send(call.target, call.method);
			}
			foreach (var routine in coroutines.ToList()) if (!Run(routine.MoveNext)) coroutines.Remove(routine);
			Input.down = false;
		}
	}

	public class Camera : Component
	{
		public static Camera main => Object.FindObjectOfType<Camera>();
		/// <summary>
		/// Returns the point unchanged, because screen and world units coincide here; Unity maps
		/// screen pixels to world space through the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}

	public class Sprite : Object { }
	public class SpriteRenderer : Component { public Sprite sprite; public Color color = new Color(1, 1, 1, 1); }
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public class Rigidbody2D : Component { public RigidbodyType2D bodyType; public float gravityScale = 1; }
	public class Collider2D : Component { public Vector2 size = new Vector2(1, 1); }
	public class Collision2D { public Collider2D collider; }
	public struct RaycastHit2D { public Collider2D collider; }
	public class AudioSource : Component { public void Play() => Console.WriteLine("sound " + name); }
	public class Animator : Component { public void SetTrigger(string name) => Console.WriteLine("animator " + this.name + ": " + name); }
	public class ParticleSystem : Component { public Color startColor; }
	public class ParticleSystemRenderer : Component { public int sortingOrder; }

	public static class Physics2D
	{
		// The collider under the point; the direction is not used.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
		{
			collider = Engine.Live().Select(g => g.GetComponent<Collider2D>()).FirstOrDefault(c => c != null
				&& Math.Abs(c.transform.position.x - origin.x) <= c.size.x / 2 && Math.Abs(c.transform.position.y - origin.y) <= c.size.y / 2)
		};
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => default;
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString() => $"({x:0.##}, {y:0.##})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var d = target - current;
			float length = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			return length <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / length);
		}
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion { public static Quaternion identity => default; }

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static float Sin(float f) => MathF.Sin(f);
	}

	public static class Random
	{
		static System.Random random = new();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	/// <summary>
	/// Time moves only through Engine.Frame, by a fixed 0.02 s times timeScale, not by real elapsed
	/// time as in Unity.
	/// </summary>
	public static class Time { public static float deltaTime, time, timeScale = 1; }
	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool down;
		/// <summary>
		/// Only button 0 can ever read as pressed.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => down && button == 0;
	}
	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
	public static class Application
	{
		/// <summary>
		/// These are fixed values, whereas Unity reads both from the player settings.
		/// </summary>
		public static string identifier = "com.example.game", companyName = "Example";
		public static void OpenURL(string url) => Console.WriteLine("link opened: " + url);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are kept in memory only and are lost when the process ends; Unity keeps them
		/// between runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new();
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public class AsyncOperation { public bool allowSceneActivation = true; internal int index; }
	public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; public int buildIndex; }

	public static class SceneManager
	{
		public static string[] scenes = { };
		public static Action<Scene> sceneLoaded;
		internal static Scene active;
		internal static readonly List<AsyncOperation> pending = new();
		public static int sceneCountInBuildSettings => scenes.Length;
		public static Scene GetActiveScene() => active;
		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(Array.IndexOf(scenes, sceneName));
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			pending.Add(new AsyncOperation { index = sceneBuildIndex });
			return pending[^1];
		}
		public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		public List<Action> calls = new();
		public void AddListener(Action call) => calls.Add(call);
		public void Invoke() => calls.ForEach(c => c());
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text; public Color color = new Color(1, 1, 1, 1); }
	public class Button : Component { public bool interactable = true; public Events.UnityEvent onClick = new(); }
}
