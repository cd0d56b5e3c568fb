// Stand-in for the Unity engine (namespace UnityEngine), not a rebuilt engine: the members that the
// game's scripts call, and the little that the host program (example/Program.cs) needs to run them
// as Unity does: levels built in code, the messages Awake, OnEnable, Start, Update, LateUpdate and
// OnApplicationQuit, coroutines on a simulated clock, input set for one frame, and a ray that hits
// boxes. No rendering, no sound and no physics beyond that.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		internal virtual bool Destroyed { get { return destroyed; } }

		/// <summary>
		/// Unlike Unity, destroying a component marks its whole GameObject destroyed, and at once,
		/// so it counts as null straight away; Unity removes only that component, at the end of the
		/// frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : (GameObject)obj;
			go.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			(obj is Component c ? c.gameObject : (GameObject)obj).keep = true;
		}

		static bool Alive(Object obj)
		{
			return !(obj is null) && !obj.Destroyed;
		}

		// As in Unity, a destroyed object counts as null.
		public static implicit operator bool(Object obj) { return Alive(obj); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keep;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (active && !Engine.building)
			{
				Engine.Enable(component);
			}
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// No OnDisable is sent on deactivation here, unlike Unity.
		/// </summary>
		public void SetActive(bool value)
		{
			if (value == active) return;
			active = value;
			if (value && !Engine.building)
			{
				foreach (Component c in components.ToArray()) Engine.Enable(c);
			}
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => g && g.active && g.name == name);
		}

		// Calls the method of that name on every component of this object, as NGUI's buttons do.
		public void SendMessage(string methodName)
		{
			// A message that no component handles is ignored here; Unity's SendMessage logs an
			// error for a missing receiver by default.
			foreach (Component c in components.ToArray()) Engine.Send(c, methodName);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;
		internal bool started;

		internal override bool Destroyed { get { return gameObject.Destroyed; } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Returns nothing here, where Unity returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, null, routine);
		}

		public void StartCoroutine(string methodName)
		{
			Engine.StartCoroutine(this, methodName, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Engine.Routine r in Engine.coroutines.Where(r => r.owner == this && r.name == methodName)) r.done = true;
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	// The host's side of the engine: the levels, the frames and the clock.
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public float resumeAt;
			public bool done;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> coroutines = new List<Routine>();
		internal static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		internal static int pendingLevel = -1;
		internal static bool building;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static float time;
		public static bool hasQuit { get; internal set; }

		// Forgets every object, level and coroutine: a new start of the program.
		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			levels.Clear();
			pendingLevel = -1;
			time = 0;
			hasQuit = false;
		}

		// Registers the builder of the next level index, as the build settings list the scenes.
		public static void AddLevel(string name, Action build)
		{
			levels.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static void LoadLevel(int index)
		{
			foreach (GameObject g in objects.Where(g => !g.keep)) g.destroyed = true;
			objects.RemoveAll(g => g.destroyed);
			building = true;
			levels[index].Value();
			building = false;
			foreach (GameObject g in objects.ToArray())
			{
				foreach (Component c in g.components.ToArray())
				{
					if (g && g.active && !c.awoken) Enable(c);
				}
			}
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * 30); i > 0 && !hasQuit; i--) Frame(1f / 30);
		}

		static void Frame(float deltaTime)
		{
			time += deltaTime;
			SendAll("Start");
			SendAll("Update");
			foreach (Routine r in coroutines.ToArray())
			{
				if (!r.done && !(r.owner && r.owner.gameObject.active)) r.done = true;
				if (!r.done && time >= r.resumeAt) Step(r);
			}
			coroutines.RemoveAll(r => r.done);
			SendAll("LateUpdate");
			Input.Clear();
			if (pendingLevel >= 0)
			{
				int index = pendingLevel;
				pendingLevel = -1;
				LoadLevel(index);
			}
			objects.RemoveAll(g => g.destroyed);
		}

		static void SendAll(string message)
		{
			foreach (GameObject g in objects.ToArray())
			{
				foreach (Component c in g.components.ToArray())
				{
					if (!g || !g.active) break;
					if (message == "Start")
					{
						if (c.started) continue;
						c.started = true;
					}
					Send(c, message);
				}
			}
		}

		internal static void Enable(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			Send(c, "OnEnable");
		}

		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo m;
			if (!methods.TryGetValue((type, name), out m))
			{
				m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methods[(type, name)] = m;
			}
			return m;
		}

		internal static void Send(Component c, string message)
		{
			MethodInfo m = Method(c.GetType(), message);
			if (m == null || !c) return;
			try
			{
				m.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, string name, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, name = name, body = body };
			coroutines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
				{
					r.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				r.done = true;
				Debug.LogError(e);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.resumeAt = time + (wait == null ? 0 : wait.seconds);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer = 13,
		IPhonePlayer = 8
	}

	public static class Application
	{
		/// <summary>
		/// Always LinuxPlayer here, whatever the machine, unlike Unity, which reports the platform
		/// it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		// The folder named by TICTACTOE_DATA, else .tictactoe in the user's home.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("TICTACTOE_DATA");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tictactoe");
				}
				// Created on each read, where Unity provides a fixed folder of its own for each
				// platform.
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(int index)
		{
			Engine.pendingLevel = index;
		}

		public static void LoadLevel(string name)
		{
			int index = Engine.levels.FindIndex(l => l.Key == name);
			if (index < 0) Debug.LogError("Level '" + name + "' is not in the build settings");
			else Engine.pendingLevel = index;
		}

		public static void Quit()
		{
			foreach (GameObject g in Engine.objects.ToArray())
			{
				foreach (Component c in g.components.ToArray())
				{
					if (g && g.active) Engine.Send(c, "OnApplicationQuit");
				}
			}
			Engine.hasQuit = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("open " + url);
		}
	}

	// Kept as lines key=value in a file in persistentDataPath, read again at each call.
	public static class PlayerPrefs
	{
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Load()
		{
			Dictionary<string, int> values = new Dictionary<string, int>();
			if (File.Exists(FilePath))
			{
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int at = line.LastIndexOf('=');
					values[line.Substring(0, at)] = int.Parse(line.Substring(at + 1));
				}
			}
			return values;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Load().TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>
		/// Written to the file at once, where Unity keeps changes in memory until Save or quit.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> values = Load();
			values[key] = value;
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
		}

		public static bool HasKey(string key)
		{
			return Load().ContainsKey(key);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Mathf
	{
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta) return target;
			return current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color operator /(Color c, float d)
		{
			return new Color(c.r / d, c.g / d, c.b / d, c.a / d);
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public struct Vector2
	{
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Ray
	{
		public Vector3 origin;

		// Looks along +z.
		public Ray(Vector3 origin)
		{
			this.origin = origin;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	// A box; the host gives it a centre and a size in screen units.
	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size;
	}

	// Looks along +z and maps the screen to the world one to one.
	public class Camera : Component
	{
		/// <summary>
		/// Ignores the camera's position and projection, unlike Unity: the ray starts at the screen
		/// point itself.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x, position.y, -1000));
		}
	}

	public static class Physics
	{
		// The nearest active box along a ray that looks along +z.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			foreach (GameObject g in Engine.objects)
			{
				if (!g || !g.active) continue;
				foreach (Collider c in g.components.OfType<Collider>())
				{
					if (Math.Abs(ray.origin.x - c.center.x) <= c.size.x / 2 && Math.Abs(ray.origin.y - c.center.y) <= c.size.y / 2
						&& c.center.z >= ray.origin.z && (hit.collider is null || c.center.z < hit.collider.center.z))
					{
						hit.collider = c;
					}
				}
			}
			return !(hit.collider is null);
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	// Set by the host for one frame.
	public static class Input
	{
		public static Vector3 mousePosition;
		static readonly HashSet<string> buttonsDown = new HashSet<string>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static bool GetButtonDown(string buttonName)
		{
			return buttonsDown.Contains(buttonName);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}

		public static void SetButtonDown(string buttonName)
		{
			buttonsDown.Add(buttonName);
		}

		public static void SetKeyUp(KeyCode key)
		{
			keysUp.Add(key);
		}

		internal static void Clear()
		{
			buttonsDown.Clear();
			keysUp.Clear();
		}
	}

	public class AudioClip : Object
	{
	}

	public class HideInInspector : Attribute
	{
	}
}
