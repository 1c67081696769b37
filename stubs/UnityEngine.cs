// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.UI): a plain engine that
// lets the game's scripts run under the .NET SDK. It keeps one scene of GameObjects, calls the scripts'
// Awake, OnEnable, Start, Update, LateUpdate and OnApplicationQuit, and gives them input. Members marked
// (host) are the engine's or the device's side, used by the example and the tests to play the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && !this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Destruction takes effect at once here, unlike Unity, which finishes it after the current
		/// frame's Update loop.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!o) return;
			o.destroyed = true;
			if (o is GameObject go)
			{
				GameObject.Scene.Remove(go);
				foreach (Component c in go.components) c.destroyed = true;
			}
			else if (o is Component component)
			{
				component.gameObject.components.Remove(component);
			}
		}

		public static void DestroyImmediate(Object o)
		{
			Destroy(o);
		}

		/// <summary>
		/// Does nothing in this stub. In Unity it keeps the object when a new scene loads, but here
		/// LoadLevel unloads nothing.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
		}

		/// <summary>
		/// Copies a GameObject with its components into the scene; the game's [Serializable] fields
		/// of the copy are fresh, as an unedited prefab holds them.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			// Any Object that is not a GameObject fails this cast, unlike Unity, which can
			// instantiate any Object.
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			foreach (Component c in source.components)
			{
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				Engine.FillSerializable(clone, true);
				copy.components.Add(clone);
			}
			foreach (Component c in copy.components.ToArray()) Engine.Wake(c);
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject.Scene.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> Scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			Scene.Add(this);
		}

		public static GameObject Find(string name)
		{
			return Scene.FirstOrDefault(go => go.activeSelf && go.name == name);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			Engine.FillSerializable(c, false);
			components.Add(c);
			Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return GetComponents<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public bool activeSelf
		{
			get { return active; }
		}

		/// <summary>
		/// Deactivating calls no OnDisable in this stub, unlike Unity.
		/// </summary>
		public void SetActive(bool value)
		{
			bool wasActive = active;
			active = value;
			if (value && !wasActive)
			{
				foreach (Behaviour b in components.OfType<Behaviour>().ToArray())
				{
					if (b.enabled) Engine.Call(b, "OnEnable");
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			// Disabling calls no OnDisable in this stub, unlike Unity.
			set
			{
				bool wasEnabled = isEnabled;
				isEnabled = value;
				if (value && !wasEnabled && gameObject.activeSelf) Engine.Call(this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>
	/// The engine's calls into the scripts, by the messages' names.
	/// </summary>
	static class Engine
	{
		internal static HashSet<MonoBehaviour> Started = new HashSet<MonoBehaviour>();

		internal static void Call(Component target, string message)
		{
			for (Type t = target.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(target, null);
					return;
				}
			}
		}

		internal static void Wake(Component c)
		{
			// Awake runs even on an inactive GameObject, unlike Unity, which waits until the
			// object is first activated.
			Call(c, "Awake");
			if (c && c is Behaviour behaviour && behaviour.enabled && c.gameObject.activeSelf) Call(c, "OnEnable");
		}

		/// <summary>
		/// A public field whose type is one of the game's [Serializable] classes is never null.
		/// </summary>
		internal static void FillSerializable(Component c, bool fresh)
		{
			foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = field.FieldType;
				if (t.IsClass && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t)
					&& (fresh || field.GetValue(c) == null))
				{
					field.SetValue(c, Activator.CreateInstance(t));
				}
			}
		}

		internal static IEnumerable<MonoBehaviour> Live(IEnumerable<MonoBehaviour> behaviours)
		{
			return behaviours.Where(b => b && b.enabled && b.gameObject.activeSelf);
		}

		internal static MonoBehaviour[] SceneBehaviours()
		{
			return GameObject.Scene.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android,
		IPhonePlayer,
		PS4
	}

	public static class Application
	{
		/// <summary>(host) The device the game runs on.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		/// <summary>(host)</summary>
		public static string persistentDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

		public static string loadedLevelName = string.Empty;

		public static bool isMobilePlatform
		{
			get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
		}

		public static bool isConsolePlatform
		{
			get { return platform == RuntimePlatform.PS4; }
		}

		/// <summary>
		/// Only records and logs the name. Unity would replace the scene's objects with those of
		/// the new level.
		/// </summary>
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Debug.Log("LoadLevel: " + name);
		}

		/// <summary>
		/// (host) One frame: Start once, then Update, then LateUpdate on every live behaviour.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			Time.unscaledDeltaTime = deltaTime;
			MonoBehaviour[] behaviours = Engine.SceneBehaviours();
			foreach (MonoBehaviour b in Engine.Live(behaviours))
			{
				if (Engine.Started.Add(b)) Engine.Call(b, "Start");
			}
			foreach (MonoBehaviour b in Engine.Live(behaviours)) Engine.Call(b, "Update");
			foreach (MonoBehaviour b in Engine.Live(behaviours)) Engine.Call(b, "LateUpdate");
			Input.MouseButtonsDown.Clear();
		}

		/// <summary>(host) The player quits: OnApplicationQuit on every behaviour of the scene.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in Engine.SceneBehaviours()) Engine.Call(b, "OnApplicationQuit");
		}
	}

	public static class Time
	{
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale = 1.0f;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("ERROR: " + message);
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max)
		{
			return Math.Clamp(value, min, max);
		}

		public static float Max(float a, float b)
		{
			return Math.Max(a, b);
		}

		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}
	}

	public static class Input
	{
		static string[] joystickNames = new string[0];
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> buttons = new HashSet<string>();
		internal static HashSet<int> MouseButtonsDown = new HashSet<int>();

		public static string[] GetJoystickNames()
		{
			return joystickNames;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return MouseButtonsDown.Contains(button);
		}

		public static bool GetButton(string name)
		{
			return buttons.Contains(name);
		}

		/// <summary>
		/// An unknown axis reads 0 here, and an unknown button reads false in GetButton. Unity
		/// throws for a name that is not set up in its Input Manager.
		/// </summary>
		public static float GetAxis(string name)
		{
			float value;
			return axes.TryGetValue(name, out value) ? value : 0.0f;
		}

		/// <summary>(host) The pads connected, by slot; an empty name is an empty slot.</summary>
		public static void SetJoystickNames(params string[] names)
		{
			joystickNames = names;
		}

		/// <summary>(host) Holds or releases a button, such as "P1_A".</summary>
		public static void SetButton(string name, bool held)
		{
			if (held) buttons.Add(name); else buttons.Remove(name);
		}

		/// <summary>(host)</summary>
		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		/// <summary>(host) A click in the coming frame.</summary>
		public static void ClickMouse(int button)
		{
			MouseButtonsDown.Add(button);
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}

		/// <summary>(host) Makes a GameObject an asset: it leaves the scene.</summary>
		public static void Add(string path, GameObject asset)
		{
			GameObject.Scene.Remove(asset);
			assets[path] = asset;
		}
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
	}

	public class Sprite : Object { }
	public class Texture2D : Object { }
	public class AudioClip : Object { }
	public class Material : Object { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public struct SpriteState
	{
	}
}
